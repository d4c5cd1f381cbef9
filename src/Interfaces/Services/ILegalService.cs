using Velranex.Core.Interfaces.Controllers;
using Velranex.Core.Models.General;
using Velranex.Legal.Models;
using Velranex.Legal.Shared.Document.Messages;
using Velranex.Legal.Shared.LegalMachineTranslation.Messages;
using Velranex.Legal.Shared.Statement.Messages;

namespace Velranex.Legal.Interfaces.Services;

/// <summary>
/// Legal documents and the statements users make on them.
/// </summary>
public interface ILegalService
    : IMessageHandler<GetLegalDocumentListQuery, LegalDocumentListResultModel>
    , IMessageHandler<GetLegalDocumentCommand, LegalDocumentModel?>
    , IMessageHandler<SaveLegalDocumentCommand, LegalDocumentModel?>
    , IMessageHandler<DeleteLegalDocumentCommand, bool>
    , IMessageHandler<GetLegalStatementListQuery, LegalStatementListResultModel>
    , IMessageHandler<GetLegalStatementCommand, LegalStatementModel?>
    , IMessageHandler<SaveLegalStatementCommand, LegalStatementModel?>
    , IMessageHandler<DeleteLegalStatementCommand, bool>
{
    /// <summary>
    /// Stores a new document with content version 1; null on failure.
    /// </summary>
    Task<LegalDocumentModel?> Create(LegalDocument document, BackendResultDelegate? callback);

    /// <summary>
    /// Stores the fields that differ between the original and the modified document, the content left out.
    /// </summary>
    Task<bool> Update(int id, LegalDocument original, LegalDocument modified, IEnumerable<string>? includedProperties,
        IEnumerable<string>? excludedProperties, BackendResultDelegate? callback);

    /// <summary>
    /// Makes the given content the document's next version; the updated document, or null.
    /// </summary>
    Task<LegalDocumentModel?> CreateNewContentVersion(NewLegalVersion newVersion, BackendResultDelegate? callback);

    /// <summary>
    /// Documents valid now that apply to the signed-in user and whose current version the user has not accepted.
    /// </summary>
    Task<List<LegalDocumentModel>> GetOwnAcceptableDocuments();

    /// <summary>
    /// Records the ticked statements of the document as the signed-in user's.
    /// </summary>
    Task<bool> AcceptStatement(LegalDocument document, List<int> statementIndexes);

    Task TranslateDocumentAsync(TranslateLegalMessageCommand command);
}
