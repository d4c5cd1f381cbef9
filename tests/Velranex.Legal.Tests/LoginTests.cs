/*
 * Tests the dialog that asks a signed-in user to accept legal documents, along with the service
 * rules for which documents are offered. Rendering EventManager brings in the module's log-in
 * handler, which shows the dialog for a document the user can still accept. Accepting there stores
 * the ticked statements; cancelling leads through a confirmation and a sign-out notice. Other
 * tests open LegalStatementDialog directly through PopupService and await the returned task to
 * check when Accept is enabled and which statement indexes come back. The last test checks which
 * documents GetOwnAcceptableDocuments offers to the default staff user.
 */
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.ViewLogic;
using Velranex.Legal.Models;
using Velranex.Legal.Shared.Statement.Messages;
using Velranex.Legal.Views.Components.LegalStatement;
using Xunit;
using static Velranex.Legal.Tests.TestContext;

namespace Velranex.Legal.Tests;

public class LoginTests
{
    /// <summary>
    /// Matches on markup containing the text, so the text must be unique among the dialog's
    /// checkboxes or Single throws.
    /// </summary>
    private static IRenderedComponent<MudCheckBox<bool>> CheckBox(IRenderedComponent<MudDialogProvider> dialogs, string text) =>
        dialogs.FindComponents<MudCheckBox<bool>>().Single(x => x.Markup.Contains(text));

    /// <summary>
    /// Reads the current state from the provider registered in Create; a missing identity counts as
    /// signed out.
    /// </summary>
    private static async Task<bool> IsSignedIn(BunitContext ctx) =>
        (await ctx.Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()).User.Identity?.IsAuthenticated == true;

    /// <summary>
    /// Opens the acceptance dialog on the statements First (required), Optional and Second (required).
    /// </summary>
    private static Task<(PopupDialogResult popupResult, List<int>? output)> ShowFirstOptionalSecond(BunitContext ctx, IRenderedComponent<MudDialogProvider> dialogs, List<int>? accepted) =>
        dialogs.InvokeAsync(() => ctx.Services.GetRequiredService<PopupService>().ShowDialog<LegalStatementDialog, List<int>>(new()
        {
            [nameof(LegalStatementDialog.Content)] = new LegalContent { Version = 1, AcceptableStatements = [Statement("First", true), Statement("Optional", false), Statement("Second", true)] },
            [nameof(LegalStatementDialog.Title)] = new Velranex.Core.Shared.General.LocalizedString { ["en"] = "Terms" },
            [nameof(LegalStatementDialog.Description)] = new Velranex.Core.Shared.General.LocalizedString(),
            [nameof(LegalStatementDialog.CreatedAt)] = DateTime.Now,
            [nameof(LegalStatementDialog.AcceptedStatementIndexes)] = accepted
        }));

    [Fact]
    public async Task AcceptingAtLogInRecordsTheTickedStatements()
    {
        await using var ctx = Create();
        // One required and one optional statement; only the required one is ticked below.
        await ctx.LegalService().Create(Document("Terms", Statement("I accept", true), Statement("Send news", false)), null);
        var dialogs = ctx.RenderDialogProvider();
        // Rendering EventManager is enough for the log-in handler to open the acceptance dialog.
        ctx.Render<EventManager>();

        // Accept stays disabled until the required statement is ticked.
        dialogs.WaitForAssertion(() => Assert.True(dialogs.Button("Accept").HasAttribute("disabled")));
        CheckBox(dialogs, "I accept").Find("input").Change(true);
        await dialogs.Button("Accept").ClickAsync(new());

        dialogs.WaitForAssertion(() => Assert.DoesNotContain("Accept", dialogs.Markup));
        // Only the ticked statement is recorded, so the unticked optional one leaves no record.
        var statement = Assert.Single((await ctx.LegalService().Send(new GetLegalStatementListQuery { OnlyOwnStatements = true })).Items);
        // The stored statement takes the document title as Name and Required as Obligatory, has no
        // default, and records version 1 of the document.
        Assert.Equal(("Terms", "I accept", true, (bool?)null, 1), (statement.Name, statement.Text, statement.Obligatory, statement.IsDefault, statement.DocumentVersion));
        // Once accepted, the document is no longer offered.
        Assert.Empty(await ctx.LegalService().GetOwnAcceptableDocuments());
        // Accepting keeps the user signed in.
        Assert.True(await IsSignedIn(ctx));
    }

    [Fact]
    public async Task RefusingAtLogInWarnsAndSignsOut()
    {
        await using var ctx = Create();
        await ctx.LegalService().Create(Document("Terms", Statement("I accept", true)), null);
        var dialogs = ctx.RenderDialogProvider();
        ctx.Render<EventManager>();

        dialogs.WaitForAssertion(() => dialogs.Button("Cancel"));
        // Not awaited, because the cancel path opens further dialogs that the test must answer
        // first.
        _ = dialogs.Button("Cancel").ClickAsync(new());
        dialogs.WaitForAssertion(() => Assert.Contains("Are you sure?", dialogs.Markup));
        await dialogs.Button("Ok").ClickAsync(new());
        dialogs.WaitForAssertion(() => Assert.Contains("You are signed out.", dialogs.Markup));
        // Confirming the refusal only shows the notice; the user is still signed in until it is
        // dismissed.
        Assert.True(await IsSignedIn(ctx));
        await dialogs.Button("Ok").ClickAsync(new());

        // Uses .Result because the assertion lambda is synchronous.
        dialogs.WaitForAssertion(() => Assert.False(IsSignedIn(ctx).Result));
        // A refusal stores no statements.
        Assert.Empty((await ctx.LegalService().Send(new GetLegalStatementListQuery())).Items);
    }

    [Fact]
    public async Task AcceptStaysDisabledUntilEveryRequiredStatementIsTicked()
    {
        await using var ctx = Create();
        var dialogs = ctx.RenderDialogProvider();
        // Null means nothing is ticked in advance; the task stays pending until Accept is clicked.
        var result = ShowFirstOptionalSecond(ctx, dialogs, null);
        dialogs.WaitForAssertion(() => dialogs.Button("Accept"));

        CheckBox(dialogs, "Second").Find("input").Change(true);
        CheckBox(dialogs, "Optional").Find("input").Change(true);
        // First is still unticked, so Accept stays disabled even though Second and the optional
        // statement are ticked.
        Assert.True(dialogs.Button("Accept").HasAttribute("disabled"));
        CheckBox(dialogs, "First").Find("input").Change(true);
        Assert.False(dialogs.Button("Accept").HasAttribute("disabled"));
        CheckBox(dialogs, "Second").Find("input").Change(false);
        // Unticking any required statement disables Accept again.
        Assert.True(dialogs.Button("Accept").HasAttribute("disabled"));
        CheckBox(dialogs, "Second").Find("input").Change(true);
        await dialogs.Button("Accept").ClickAsync(new());

        var (popupResult, output) = await result;
        Assert.Equal(PopupDialogResult.Ok, popupResult);
        // Indexes come back in tick order: Second gives [2], Optional [2,1], First [2,1,0],
        // unticking Second gives [1,0], and ticking it again appends it to give [1,0,2].
        Assert.Equal([1, 0, 2], output);
    }

    [Fact]
    public async Task GivenTicksOfEveryRequiredStatementEnableAcceptAndAreReturned()
    {
        await using var ctx = Create();
        var dialogs = ctx.RenderDialogProvider();
        // Indexes 2 and 0 cover both required statements, so Accept is enabled without any clicks.
        var result = ShowFirstOptionalSecond(ctx, dialogs, [2, 0]);
        dialogs.WaitForAssertion(() => dialogs.Button("Accept"));

        Assert.False(dialogs.Button("Accept").HasAttribute("disabled"));
        await dialogs.Button("Accept").ClickAsync(new());

        // The given list is returned in its given order.
        Assert.Equal([2, 0], (await result).output);
    }

    [Fact]
    public async Task AcceptableDocumentsFollowRoleValidityAgeStudentIdAndAcceptedVersion()
    {
        await using var ctx = Create();
        var service = ctx.LegalService();
        // Stores a document holding one required statement after applying the test's changes to
        // it.
        async Task<LegalDocumentModel> Add(string title, Action<LegalDocument> set)
        {
            var document = Document(title, Statement("I accept", true));
            set(document);
            return (await service.Create(document, null))!;
        }

        var forEveryone = await Add("For everyone", _ => { });
        // Matches the default user's staff role and is offered alongside the unrestricted
        // document.
        await Add("For staff without student id", x => (x.Roles, x.ValidStudentId) = (["staff"], false));
        await Add("For admins", x => x.Roles = ["admin"]);
        await Add("Not yet valid", x => x.ValidFrom = DateTimeOffset.Now.AddDays(1));
        await Add("Expired", x => x.ValidTo = DateTimeOffset.Now.AddDays(-1));
        // The two age limits are both checked against the birth date on the Staff token; neither
        // document is offered.
        await Add("From 40", x => x.MinimumPersonsAge = 40);
        await Add("Up to 30", x => x.MaximumPersonsAge = 30);
        await Add("For students", x => x.ValidStudentId = true);

        async Task<string[]> Titles() => (await service.GetOwnAcceptableDocuments()).Select(x => x.Name).ToArray();
        // The expected order is the order in which the documents were created.
        Assert.Equal(["For everyone", "For staff without student id"], await Titles());

        // Accepting statement 0 takes the document off the list.
        await service.AcceptStatement(forEveryone, [0]);
        Assert.Equal(["For staff without student id"], await Titles());

        // A new content version makes the document acceptable again, because the user only
        // accepted the older version.
        await service.CreateNewContentVersion(new NewLegalVersion { DocumentId = forEveryone.EntryId, Content = forEveryone.Content }, null);
        Assert.Equal(["For everyone", "For staff without student id"], await Titles());
    }
}
