/*
 * Serves legal documents and users' statements from an InMemoryBackend, using the signed-in user's
 * claims for authorship, filtering and ownership. Create fixes content version 1. After that,
 * content changes only through CreateNewContentVersion, since Update excludes Content. A statement
 * stores its document id and content version, and that pair hides the document from
 * GetOwnAcceptableDocuments until a newer version exists. Most reads fill the localized title
 * through WithName.
 */
using AutoMapper;
using Microsoft.AspNetCore.Components.Authorization;
using Velranex.Authentication;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Services;
using Velranex.Core.Shared.Helpers;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Shared.Document.Messages;
using Velranex.Legal.Shared.LegalMachineTranslation.Messages;
using Velranex.Legal.Shared.Statement.Messages;

namespace Velranex.Legal.Implementations.Services;

/// <summary>
/// Legal documents and statements, kept in the application's backend.
/// </summary>
public class LegalService(InMemoryBackend backend, AuthenticationStateProvider authentication, ILocalizationService localization,
    IMapper mapper, OutgoingMessages outgoingMessages) : ILegalService
{
    public async Task<LegalDocumentModel?> Create(LegalDocument document, BackendResultDelegate? callback)
    {
        var user = await CurrentUser();
        var model = mapper.Map<LegalDocumentModel>(document);
        // Any version the caller set is dropped; CreateNewContentVersion counts up from here.
        model.Content.Version = 1;
        model.CreatedAt = DateTime.Now;
        model.CreatedByNavigation = new UserModel { Id = user.UserId, Name = user.Name };
        return WithName(await backend.Create(model, callback));
    }

    /// <summary>
    /// Content is appended to the exclusions, so this path never changes the text, the statements
    /// or the version.
    /// </summary>
    public Task<bool> Update(int id, LegalDocument original, LegalDocument modified, IEnumerable<string>? includedProperties,
        IEnumerable<string>? excludedProperties, BackendResultDelegate? callback) =>
        backend.Update<LegalDocumentModel>(id, original, modified, includedProperties,
            (excludedProperties ?? []).Append(nameof(LegalDocument.Content)), callback);

    public async Task<LegalDocumentModel?> CreateNewContentVersion(NewLegalVersion newVersion, BackendResultDelegate? callback)
    {
        // If no document has this id, an empty model is used, so its version 0 gives the new
        // content version 1.
        var document = await Send(new GetLegalDocumentCommand { EntryId = newVersion.DocumentId }) ?? new();
        // The copy is edited while document stays as loaded, because backend.Update stores the
        // differences between the two.
        var modified = ObjectHelper.Clone(document);
        modified.Content = ObjectHelper.Clone(newVersion.Content);
        // A stored version 3 becomes 4; any version set in newVersion.Content is overwritten.
        modified.Content.Version = document.Content.Version + 1;
        modified.ValidFrom = newVersion.ValidFrom ?? document.ValidFrom;
        modified.ValidTo = newVersion.ValidTo ?? document.ValidTo;
        // With no include or exclude lists, unlike Update, the new Content is written.
        return await backend.Update<LegalDocumentModel>(newVersion.DocumentId, document, modified, null, null, callback) ? modified : null;
    }

    public async Task<List<LegalDocumentModel>> GetOwnAcceptableDocuments()
    {
        var user = await CurrentUser();
        // Any one statement of the user marks that document version as accepted.
        var accepted = (await backend.Get<LegalStatementModel>(QueryObject.CreateNew().AddFilter(nameof(LegalStatementModel.UserId), user.UserId)))
            .Select(x => (x.DocumentId, x.DocumentVersion))
            .ToHashSet();
        var now = DateTimeOffset.Now;
        var age = user.BirthDate is { } birthDate ? Age(birthDate, now.Date) : (int?)null;

        return (await backend.Get<LegalDocumentModel>())
            .Where(x => x.ValidFrom <= now && now <= x.ValidTo)
            .Where(x => x.Roles.Count == 0 || x.Roles.Intersect(user.Roles).Any())
            .Where(x => x.MinimumPersonsAge is null || age >= x.MinimumPersonsAge)
            .Where(x => x.MaximumPersonsAge is null || age <= x.MaximumPersonsAge)
            .Where(x => x.ValidStudentId is null || x.ValidStudentId == !string.IsNullOrEmpty(user.StudentId))
            .Where(x => !accepted.Contains((x.EntryId, x.Content.Version)))
            .Select(WithName)
            .ToList();
    }

    public async Task<bool> AcceptStatement(LegalDocument document, List<int> statementIndexes)
    {
        var user = await CurrentUser();
        // An out-of-range index throws, and statements stored before it stay in place.
        foreach (var statement in statementIndexes.Select(x => document.Content.AcceptableStatements[x]))
        {
            // Name and text are stored as resolved in the current language; optional statements
            // get IsDefault true, required ones null.
            await backend.Create(new LegalStatementModel
            {
                Name = localization.GetString(document.Title),
                Text = localization.GetString(statement.Text),
                Obligatory = statement.Required,
                IsDefault = statement.Required ? null : true,
                UserId = user.UserId,
                DocumentId = document.EntryId,
                DocumentVersion = document.Content.Version
            }, null);
        }

        return true;
    }

    /// <summary>
    /// The machine translation service cannot be reached from here: the command goes out as a message.
    /// </summary>
    public Task TranslateDocumentAsync(TranslateLegalMessageCommand command) => outgoingMessages.Publish(command);

    public async Task<LegalDocumentListResultModel> Send(GetLegalDocumentListQuery message)
    {
        var query = QueryObject.CreateNew();
        if (message.DocumentState is not null)
        {
            // Compared against the computed state, which follows ValidTo at query time.
            query.AddFilter(nameof(LegalDocumentModel.DocumentState), message.DocumentState);
        }

        if (!string.IsNullOrEmpty(message.Search))
        {
            query.AddFilter(nameof(LegalDocument.Title), message.Search, FilterType.Like);
        }

        return new() { Items = (await backend.Get<LegalDocumentModel>(query)).Select(WithName).ToList() };
    }

    public async Task<LegalDocumentModel?> Send(GetLegalDocumentCommand message) =>
        (await backend.Get<LegalDocumentModel>(ById(message.EntryId))).Select(WithName).FirstOrDefault();

    /// <summary>
    /// EntryId 0 goes through Create, which resets version and author. Any other id replaces the
    /// stored entity as sent and returns that same instance without renaming it.
    /// </summary>
    public async Task<LegalDocumentModel?> Send(SaveLegalDocumentCommand message) => message.Entity.EntryId == 0
        ? await Create(message.Entity, null)
        : await backend.Replace(message.Entity, null) ? message.Entity : null;

    public Task<bool> Send(DeleteLegalDocumentCommand message) => backend.Delete<LegalDocumentModel>(message.EntryIds);

    public async Task<LegalStatementListResultModel> Send(GetLegalStatementListQuery message)
    {
        var query = QueryObject.CreateNew();
        // Without the flag, every user's statements are returned.
        if (message.OnlyOwnStatements)
        {
            query.AddFilter(nameof(LegalStatementModel.UserId), (await CurrentUser()).UserId);
        }

        return new() { Items = await backend.Get<LegalStatementModel>(query) };
    }

    public async Task<LegalStatementModel?> Send(GetLegalStatementCommand message) =>
        (await backend.Get<LegalStatementModel>(ById(message.EntryId))).FirstOrDefault();

    /// <summary>
    /// A new statement becomes the signed-in user's.
    /// </summary>
    public async Task<LegalStatementModel?> Send(SaveLegalStatementCommand message)
    {
        if (message.Entity.EntryId == 0)
        {
            // A caller-supplied UserId is overwritten only for new statements.
            message.Entity.UserId = (await CurrentUser()).UserId;
            return await backend.Create(message.Entity, null);
        }

        return await backend.Replace(message.Entity, null) ? message.Entity : null;
    }

    public Task<bool> Send(DeleteLegalStatementCommand message) => backend.Delete<LegalStatementModel>(message.EntryIds);

    private async Task<AuthorityToken> CurrentUser() => AuthorityToken.FromPrincipal((await authentication.GetAuthenticationStateAsync()).User);

    /// <summary>
    /// Changes the given instance in place and returns it.
    /// </summary>
    private LegalDocumentModel WithName(LegalDocumentModel document)
    {
        document.Name = localization.GetString(document.Title);
        return document;
    }

    private static QueryObject ById(int entryId) => QueryObject.CreateNew().AddFilter(nameof(IEntity.EntryId), entryId);

    /// <summary>
    /// Whole years, less one if this year's birthday is still ahead: someone born on the 10th and
    /// checked on the 9th of that month 24 years later gets 24 - 1 = 23.
    /// </summary>
    private static int Age(DateTime birthDate, DateTime today) =>
        today.Year - birthDate.Year - (birthDate.Date > today.AddYears(birthDate.Year - today.Year) ? 1 : 0);
}
