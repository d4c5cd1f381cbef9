/*
 * Drives the legal statement list page and its edit dialog through bUnit and MudBlazor, then
 * checks the outcome by sending list queries to the legal service. Each test builds a fresh
 * context with TestContext.Create and seeds statements through the service or the in-memory
 * backend. It renders the dialog provider before the page, so dialogs opened by the list's buttons
 * are rendered somewhere the test can search. Clicks that open a dialog are not awaited; the test
 * waits for the dialog's buttons to appear instead, and waits for a re-render before asserting on
 * stored data.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Velranex.Legal.Models;
using Velranex.Legal.Shared.Statement.Messages;
using Velranex.Legal.Views.Components.LegalStatement;
using Velranex.Legal.Views.Pages;
using Xunit;
using static Velranex.Legal.Tests.TestContext;

namespace Velranex.Legal.Tests;

public class LegalStatementTests
{
    /// <summary>
    /// Matches the label exactly, and Single throws when no checkbox or more than one has that
    /// label, so a duplicated label fails the test here.
    /// </summary>
    private static IRenderedComponent<MudCheckBox<bool?>> CheckBox(IRenderedComponent<MudDialogProvider> dialogs, string label) =>
        dialogs.FindComponents<MudCheckBox<bool?>>().Single(x => x.Instance.Label == label);

    /// <summary>
    /// Waits until Save has lost its disabled attribute, so the click is not made while the dialog
    /// is still re-rendering after the last field change.
    /// </summary>
    private static async Task Save(IRenderedComponent<MudDialogProvider> dialogs)
    {
        dialogs.WaitForAssertion(() => Assert.False(dialogs.Button("Save").HasAttribute("disabled")));
        await dialogs.Button("Save").ClickAsync(new());
    }

    [Fact]
    public async Task NewObligatoryStatementBelongsToTheUserAndHasNoDefault()
    {
        await using var ctx = Create();
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalStatementList>();
        // Left unawaited; the next line waits for the dialog's Save button to appear.
        _ = list.Button("New").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        // Save starts disabled while Name and Text are empty.
        Assert.True(dialogs.Button("Save").HasAttribute("disabled"));
        dialogs.Fill("Name", "Newsletter");
        dialogs.Fill("Text", "Send me news");
        CheckBox(dialogs, "Obligatory").Find("input").Change(true);
        // Ticking Obligatory disables the Default checkbox.
        Assert.True(CheckBox(dialogs, "Default").Instance.Disabled);
        await Save(dialogs);

        list.WaitForAssertion(() => Assert.Contains("Newsletter", list.Markup));
        // Assert.Single also proves that saving did not create a second record.
        var stored = Assert.Single((await ctx.LegalService().Send(new GetLegalStatementListQuery())).Items);
        Assert.True(stored.Obligatory);
        // An obligatory statement is stored with no default value at all, not false.
        Assert.Null(stored.IsDefault);
        // The owner is the user id of the Staff token that Create signs in.
        Assert.Equal("user-1", stored.UserId);
    }

    [Fact]
    public async Task SwitchingToOptionalInEditTicksDefault()
    {
        await using var ctx = Create();
        // Seeded as obligatory with no default, the state that the first test produces.
        await ctx.LegalService().Send(new SaveLegalStatementCommand { Entity = new() { Name = "Terms", Text = "I accept", Obligatory = true, IsDefault = null } });
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalStatementList>();
        // Ticks the selection box of the only row so that Edit acts on it.
        list.Find("tbody input[type=checkbox]").Change(true);
        _ = list.Button("Edit").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        CheckBox(dialogs, "Obligatory").Find("input").Change(false);
        // Unticking Obligatory re-enables Default, and after saving IsDefault has become true.
        Assert.False(CheckBox(dialogs, "Default").Instance.Disabled);
        await Save(dialogs);

        // Uses .Result because the lambda is synchronous; the assertion is retried on each render
        // until the saved statement shows IsDefault true.
        list.WaitForAssertion(() => Assert.Equal(true, Assert.Single(ctx.LegalService().Send(new GetLegalStatementListQuery()).Result.Items).IsDefault));
        Assert.False(Assert.Single((await ctx.LegalService().Send(new GetLegalStatementListQuery())).Items).Obligatory);
    }

    [Fact]
    public async Task CopyMakesASecondStatementAndDeleteRemovesIt()
    {
        await using var ctx = Create();
        await ctx.LegalService().Send(new SaveLegalStatementCommand { Entity = new() { Name = "Terms", Text = "I accept" } });
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalStatementList>();
        list.Find("tbody input[type=checkbox]").Change(true);
        // Copy opens the dialog for a new statement based on the selected one; only the name is
        // changed before saving.
        _ = list.Button("Copy").ClickAsync(new());
        dialogs.WaitForAssertion(() => dialogs.Button("Save"));
        dialogs.Fill("Name", "Terms copy");
        await Save(dialogs);
        list.WaitForAssertion(() => Assert.Equal(2, list.FindAll("tbody tr").Count));

        // The test takes the second row to be the copy and selects it for deletion.
        list.FindAll("tbody tr")[1].QuerySelector("input")!.Change(true);
        _ = list.Button("Delete").ClickAsync(new());
        // Delete asks for confirmation before removing anything.
        dialogs.WaitForAssertion(() => dialogs.Button("Ok"));
        await dialogs.Button("Ok").ClickAsync(new());

        // Only the original statement remains.
        list.WaitForAssertion(() => Assert.Equal("Terms", Assert.Single(ctx.LegalService().Send(new GetLegalStatementListQuery()).Result.Items).Name));
    }

    [Fact]
    public async Task AcceptedLegalsListOnlyTheSignedInUsersStatements()
    {
        await using var ctx = Create();
        var service = ctx.LegalService();
        await service.Send(new SaveLegalStatementCommand { Entity = new() { Name = "Own", Text = "Mine" } });
        // Creating through the backend bypasses the service, so this statement keeps the other
        // user's id rather than the signed-in one.
        await ctx.Services.GetRequiredService<Velranex.Core.Services.InMemoryBackend>()
            .Create(new LegalStatementModel { Name = "Other", Text = "Theirs", UserId = "user-2" }, null);

        var page = ctx.Render<AcceptedLegals>();

        page.WaitForAssertion(() => Assert.Contains("Own", page.Markup));
        Assert.DoesNotContain("Other", page.Markup);
        // The unfiltered query still returns both statements, so the page is checked against a
        // store that does hold another user's statement.
        Assert.Equal(2, (await service.Send(new GetLegalStatementListQuery())).Items.Count);
    }
}
