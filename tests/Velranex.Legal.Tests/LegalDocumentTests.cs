/*
 * Tests of the legal document list and its dialogs, rendered with bUnit in a fresh context from
 * the statically imported TestContext.Create. Most tests drive the user interface by selecting
 * rows, clicking buttons and filling labelled fields. They then read the result back through the
 * legal service's queries and commands, the snackbar and the recorded outgoing messages. The list
 * and its dialogs are rendered inside that context, so each test starts from a fresh one.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Velranex.Core.Services;
using Velranex.Core.Views.Components.General;
using Velranex.Legal.Interfaces.Enums;
using Velranex.Legal.Models;
using Velranex.Legal.Shared.Document.Messages;
using Velranex.Legal.Shared.LegalMachineTranslation.Messages;
using Velranex.Legal.Views.Components.LegalDocument;
using Xunit;
using static Velranex.Legal.Tests.TestContext;

namespace Velranex.Legal.Tests;

public class LegalDocumentTests
{
    [Fact]
    public async Task CreateStoresVersionOneOnceAndRequestsTheTranslation()
    {
        await using var ctx = Create();
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalDocumentList>();
        // The click is not awaited: opening a dialog awaits the dialog's result, so the task ends
        // only when the dialog closes. The test waits for the Save button instead.
        _ = list.Button("New").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        dialogs.Fill("Title (en)", "Terms of use");
        dialogs.Fill("HTML", "<p>Terms</p>");
        dialogs.Fill("Statement text (en)", "I accept");
        // The Required box is found by its label and set through its input element.
        dialogs.FindComponents<MudCheckBox<bool>>().Single(x => x.Instance.Label == "Required").Find("input").Change(true);
        await dialogs.Button("Save").ClickAsync(new());

        // After Ok the list reloads asynchronously, so the check is retried until the title shows
        // up.
        list.WaitForAssertion(() => Assert.Contains("Terms of use", list.Markup));
        // Assert.Single checks that exactly one document was stored.
        var stored = Assert.Single((await ctx.LegalService().Send(new GetLegalDocumentListQuery())).Items);
        Assert.Equal(1, stored.Version);
        Assert.Equal(DocumentStateType.Current, stored.DocumentState);
        // The creator is resolved into the navigation property and also shown in the list.
        Assert.Equal("Alex", stored.CreatedByNavigation?.Name);
        Assert.True(Assert.Single(stored.Content.AcceptableStatements).Required);
        Assert.Contains("Alex", list.Markup);
        Assert.Contains(ctx.Services.GetRequiredService<ISnackbar>().ShownSnackbars, x => x.Message == "Created successfully.");
        // Saving publishes exactly one message, a translation request with the English title and
        // its language code.
        var translation = Assert.IsType<TranslateLegalMessageCommand>(Assert.Single(ctx.Services.GetRequiredService<OutgoingMessages>().Sent));
        Assert.Equal("Terms of use", translation.OriginalDocumentName);
        Assert.Equal("en", translation.OriginalDocumentLanguageId);
    }

    [Fact]
    public async Task SaveWithAnEmptyTitleKeepsTheDialogOpen()
    {
        await using var ctx = Create();
        var dialogs = ctx.RenderDialogProvider();
        _ = ctx.Render<LegalDocumentList>().Button("New").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        // Here the click is awaited because the empty title keeps the dialog from closing.
        await dialogs.Button("Save").ClickAsync(new());

        Assert.NotNull(dialogs.Button("Save"));
        Assert.Empty((await ctx.LegalService().Send(new GetLegalDocumentListQuery())).Items);
    }

    [Fact]
    public async Task EditStoresTheChangedTitleAndKeepsTheContent()
    {
        await using var ctx = Create();
        // The document is stored directly through the service with no result callback, so no
        // success message is shown.
        await ctx.LegalService().Create(Document("Old", Statement("I accept", true)), null);
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalDocumentList>();
        // Checking the first row's box selects that document for the Edit button.
        list.Find("tbody input[type=checkbox]").Change(true);
        _ = list.Button("Edit").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        dialogs.Fill("Title (en)", "New");
        await dialogs.Button("Save").ClickAsync(new());

        list.WaitForAssertion(() => Assert.Contains("New", list.Find("tbody").TextContent));
        var stored = Assert.Single((await ctx.LegalService().Send(new GetLegalDocumentListQuery())).Items);
        Assert.Equal("New", stored.Title["en"]);
        // Only the title was changed, so the statements and the version stay as stored.
        Assert.Equal("I accept", stored.Content.AcceptableStatements[0].Text["en"]);
        Assert.Equal(1, stored.Version);
    }

    [Fact]
    public async Task ViewShowsTheDocumentReadOnly()
    {
        await using var ctx = Create();
        await ctx.LegalService().Create(Document("Terms"), null);
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalDocumentList>();
        list.Find("tbody input[type=checkbox]").Change(true);
        _ = list.Button("View").ClickAsync(new());

        // The dialog opens asynchronously, so the test waits until the title field is rendered
        // disabled.
        dialogs.WaitForAssertion(() => Assert.True(dialogs.FindComponents<MudTextField<string>>().Single(x => x.Instance.Label == "Title (en)").Instance.Disabled));
        Assert.DoesNotContain(dialogs.FindAll("button"), x => x.TextContent.Trim() == "Save");
    }

    [Fact]
    public async Task NewContentVersionRaisesTheVersionAndTakesTheNewContent()
    {
        await using var ctx = Create();
        // The created document carries its new EntryId, which is used below to read it back.
        var document = await ctx.LegalService().Create(Document("Terms", Statement("I accept", true)), null);
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalDocumentList>();
        list.Find("tbody input[type=checkbox]").Change(true);
        _ = list.Button("New content version").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        var validTo = DateTime.Today.AddDays(60);
        foreach (var picker in dialogs.FindComponents<VelranexDateTimePicker>())
        {
            // The change callback runs through InvokeAsync so that it executes on the renderer's
            // dispatcher. The Valid to picker gets today plus 60 days and every other picker gets
            // today.
            await picker.InvokeAsync(() => picker.Instance.DateValueChanged.InvokeAsync(picker.Instance.LabelText == "Valid to" ? validTo : DateTime.Today));
        }

        dialogs.Fill("Modifications (en)", "Stricter");
        dialogs.Fill("Statement text (en)", "I accept the new terms");
        await dialogs.Button("Save").ClickAsync(new());

        // The second column of the first row holds the version, which goes from 1 to 2.
        list.WaitForAssertion(() => Assert.Equal("2", list.Find("tbody td:nth-child(2)").TextContent.Trim()));
        var stored = await ctx.LegalService().Send(new GetLegalDocumentCommand { EntryId = document!.EntryId });
        Assert.Equal("Stricter", stored!.Content.Modifications!["en"]);
        Assert.Equal("I accept the new terms", stored.Content.AcceptableStatements[0].Text["en"]);
        // ValidTo is stored as a DateTimeOffset, so its local time is compared with the local
        // DateTime given to the picker.
        Assert.Equal(validTo, stored.ValidTo.LocalDateTime);
    }

    [Fact]
    public async Task NewContentVersionOfAMissingDocumentFails()
    {
        await using var ctx = Create();
        // No document has EntryId 42 in a fresh context, so the new version gives null.
        Assert.Null(await ctx.LegalService().CreateNewContentVersion(new NewLegalVersion { DocumentId = 42 }, null));
    }

    [Fact]
    public async Task DeleteRemovesTheSelectedDocument()
    {
        await using var ctx = Create();
        await ctx.LegalService().Create(Document("Terms"), null);
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalDocumentList>();
        list.Find("tbody input[type=checkbox]").Change(true);
        _ = list.Button("Delete").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Ok"));
        // The confirm box labels its accept button Ok. Accepting with a cancel text present yields
        // Confirm, which lets the delete run.
        await dialogs.Button("Ok").ClickAsync(new());

        list.WaitForAssertion(() => Assert.DoesNotContain("Terms", list.Markup));
        Assert.Empty((await ctx.LegalService().Send(new GetLegalDocumentListQuery())).Items);
    }

    [Fact]
    public async Task ListQueryFiltersByStateAndSearchText()
    {
        await using var ctx = Create();
        var service = ctx.LegalService();
        await service.Create(Document("Terms of use"), null);
        var archived = Document("Old privacy policy");
        // A ValidTo of yesterday makes this document archived; the other one stays current.
        archived.ValidTo = DateTimeOffset.Now.AddDays(-1);
        await service.Create(archived, null);

        Assert.Equal(2, (await service.Send(new GetLegalDocumentListQuery())).Items.Count);
        Assert.Equal("Terms of use", Assert.Single((await service.Send(new GetLegalDocumentListQuery { DocumentState = DocumentStateType.Current })).Items).Name);
        Assert.Equal("Old privacy policy", Assert.Single((await service.Send(new GetLegalDocumentListQuery { DocumentState = DocumentStateType.Archived })).Items).Name);
        // The search ignores case: PRIVACY matches "Old privacy policy".
        Assert.Equal("Old privacy policy", Assert.Single((await service.Send(new GetLegalDocumentListQuery { Search = "PRIVACY" })).Items).Name);
        // State and search text combine: the matching document is archived, so the current state
        // leaves nothing.
        Assert.Empty((await service.Send(new GetLegalDocumentListQuery { Search = "privacy", DocumentState = DocumentStateType.Current })).Items);
    }
}
