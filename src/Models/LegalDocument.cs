using Velranex.Core.Models;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;
using Velranex.Legal.Interfaces.Enums;
using Velranex.Legal.Shared;

namespace Velranex.Legal.Models;

/// <summary>
/// A legal document with its current content.
/// </summary>
public class LegalDocument : IEntity
{
    public int EntryId { get; set; }
    public LocalizedString Title { get; set; } = new();
    public LocalizedString Description { get; set; } = new();
    public LegalDocumentType Type { get; set; }
    public LegalDocumentScope Scope { get; set; }

    /// <summary>
    /// Identifiers of the roles the document applies to; empty for every role.
    /// </summary>
    public List<string> Roles { get; set; } = new();

    /// <summary>
    /// Whether the document applies only to users with (true) or without (false) a student id.
    /// </summary>
    public bool? ValidStudentId { get; set; }

    public int? MinimumPersonsAge { get; set; }
    public int? MaximumPersonsAge { get; set; }
    public DateTimeOffset ValidFrom { get; set; } = DateTimeOffset.Now;
    public DateTimeOffset ValidTo { get; set; } = DateTimeOffset.Now.AddYears(1);
    public bool ManualRevoke { get; set; }

    /// <summary>
    /// Two-letter codes of the languages of the texts.
    /// </summary>
    public List<string> SupportedLanguages { get; set; } = new();

    public LegalContent Content { get; set; } = new();
    public DateTime CreatedAt { get; set; }
}

/// <summary>
/// A stored legal document as listed.
/// </summary>
public class LegalDocumentModel : LegalDocument
{
    public int Version => Content.Version;

    /// <summary>
    /// Archived once the validity has ended.
    /// </summary>
    public DocumentStateType DocumentState => ValidTo < DateTimeOffset.Now ? DocumentStateType.Archived : DocumentStateType.Current;

    public UserModel? CreatedByNavigation { get; set; }

    /// <summary>
    /// Title in the current language.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    public string LanguageId => SupportedLanguages.FirstOrDefault() ?? string.Empty;
    public bool? MachineTranslate { get; set; }
}

/// <summary>
/// One version of the text of a document with the statements to accept.
/// </summary>
public class LegalContent
{
    public int Version { get; set; }

    /// <summary>
    /// HTML per language.
    /// </summary>
    public LocalizedString Text { get; set; } = new();

    public List<AcceptableStatement> AcceptableStatements { get; set; } = new();

    /// <summary>
    /// Notes on the changes against the previous version.
    /// </summary>
    public LocalizedString? Modifications { get; set; }
}

public class AcceptableStatement
{
    public LocalizedString Text { get; set; } = new();
    public bool Required { get; set; }
}

/// <summary>
/// A new content version of a document with its validity.
/// </summary>
public class NewLegalVersion
{
    public int DocumentId { get; set; }
    public LegalContent Content { get; set; } = new();
    public DateTimeOffset? ValidFrom { get; set; }
    public DateTimeOffset? ValidTo { get; set; }
}

/// <summary>
/// A statement that a user made.
/// </summary>
public class LegalStatementModel : IEntity
{
    public int EntryId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public bool Obligatory { get; set; }
    public bool? IsDefault { get; set; } = true;
    public string UserId { get; set; } = string.Empty;

    /// <summary>
    /// Document and content version the statement was accepted with, if any.
    /// </summary>
    public int? DocumentId { get; set; }

    public int? DocumentVersion { get; set; }
}

public class LegalDocumentListResultModel : Velranex.Core.Extensions.Messages.IListResult<LegalDocumentModel>
{
    public List<LegalDocumentModel> Items { get; set; } = new();
}

public class LegalStatementListResultModel : Velranex.Core.Extensions.Messages.IListResult<LegalStatementModel>
{
    public List<LegalStatementModel> Items { get; set; } = new();
}
