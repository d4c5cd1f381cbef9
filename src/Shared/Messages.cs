/*
 * Message contracts for ILegalService: list queries plus get, save and delete commands for
 * documents and for statements, and the command published for machine translation. LegalService
 * treats a saved entity with EntryId 0 as new and replaces any other. Delete commands pass their
 * whole id list to the backend in one call.
 */
using Velranex.Core.Submittion.Interfaces;
using Velranex.Legal.Interfaces.Enums;
using Velranex.Legal.Models;

namespace Velranex.Legal.Shared.Document.Messages
{
    /// <summary>
    /// Documents whose title holds the search text, in the given state if any.
    /// </summary>
    public class GetLegalDocumentListQuery
    {
        /// <summary>
        /// Null or empty adds no filter; otherwise a Like filter on Title is added.
        /// </summary>
        public string? Search { get; set; }
        /// <summary>
        /// Null lists documents in both states.
        /// </summary>
        public DocumentStateType? DocumentState { get; set; }
    }

    public class SaveLegalDocumentCommand : ISaveCommand<LegalDocumentModel>
    {
        /// <summary>
        /// Its EntryId decides between creating, with version and author reset, and replacing.
        /// </summary>
        public LegalDocumentModel Entity { get; set; } = new();
    }

    public class GetLegalDocumentCommand : IGetCommand
    {
        /// <summary>
        /// No match gives null.
        /// </summary>
        public int EntryId { get; set; }
    }

    public class DeleteLegalDocumentCommand : IDeleteCommand
    {
        public List<int> EntryIds { get; set; } = new();
    }
}

namespace Velranex.Legal.Shared.Statement.Messages
{
    /// <summary>
    /// Every user's statements, or only the signed-in user's.
    /// </summary>
    public class GetLegalStatementListQuery
    {
        public bool OnlyOwnStatements { get; set; }
    }

    public class SaveLegalStatementCommand : ISaveCommand<LegalStatementModel>
    {
        public LegalStatementModel Entity { get; set; } = new();
    }

    public class GetLegalStatementCommand : IGetCommand
    {
        public int EntryId { get; set; }
    }

    public class DeleteLegalStatementCommand : IDeleteCommand
    {
        public List<int> EntryIds { get; set; } = new();
    }
}

namespace Velranex.Legal.Shared.LegalMachineTranslation.Messages
{
    /// <summary>
    /// Asks the machine translation service to translate a saved document.
    /// </summary>
    public class TranslateLegalMessageCommand
    {
        public string OriginalDocumentName { get; set; } = string.Empty;
        public LegalContent OriginalDocumentContent { get; set; } = new();
        public bool OriginalDocumentMachineTranslate { get; set; }
        public string OriginalDocumentLanguageId { get; set; } = string.Empty;
    }
}

namespace Velranex.Legal.Shared.Document.Commands
{
}

namespace Velranex.Legal.Shared.DocumentInLanguage.Messages
{
}
