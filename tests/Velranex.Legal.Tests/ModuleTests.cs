/*
 * Checks what the module's registration adds to the context that TestContext.Create builds: the
 * ILegalService implementation, the log-in handler rendered inside EventManager, and the menu
 * group with its three pages. It also checks that a page switched off in the UI settings loses its
 * menu item and sends the browser to the index page.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Components.Menu;
using Velranex.Legal.Implementations.Services;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Views.Components;
using Velranex.Legal.Views.Components.LegalDocument;
using Velranex.Legal.Views.Pages;
using Xunit;
using static Velranex.Legal.Tests.TestContext;

namespace Velranex.Legal.Tests;

public class ModuleTests
{
    [Fact]
    public async Task AddFendaRaLegalRegistersTheServiceTheLogInHandlerAndTheMenu()
    {
        await using var ctx = Create();

        Assert.IsType<LegalService>(ctx.Services.GetRequiredService<ILegalService>());
        Assert.Single(ctx.Render<EventManager>().FindComponents<UserLoggedInLegalHandler>());
        // The last registered menu builder is taken to be this module's, since the module is
        // registered after the core in Create.
        var menu = await NavMenu.ModuleMenus.Last()(ctx.Services);
        // The group is the single entry without a GroupId; its pages are the entries whose GroupId
        // is its Identifier, ordered by OrderNumber.
        var group = Assert.Single(menu, x => x.GroupId is null);
        Assert.Equal("Legal documents", group.GetName(ctx.Services.GetRequiredService<ILocalizationService>()));
        Assert.Equal(["./legaldocuments", "./legalstatements", "./acceptedlegals"],
            menu.Where(x => x.GroupId == group.Identifier).OrderBy(x => x.OrderNumber).Select(x => x.Href));
        Assert.Contains("Legal documents", ctx.Render<LegalDocuments>().Markup);
    }

    [Fact]
    public async Task APageSwitchedOffInTheSettingsLosesItsMenuItemAndGoesToIndex()
    {
        // This configuration key turns off the accepted legals page.
        await using var ctx = Create(settings: new() { ["UiSettings:LegalUiSettingsModel:AcceptedLegals"] = "false" });
        var uiService = ctx.Services.GetRequiredService<IUiService>();

        var visible = (await NavMenu.ModuleMenus.Last()(ctx.Services)).Where(x => x.GroupId is not null && x.IsVisible(uiService));
        Assert.Equal(["./legaldocuments", "./legalstatements"], visible.Select(x => x.Href));
        ctx.Render<AcceptedLegals>();
        // Rendering the switched-off page navigates to the index instead of showing the list.
        Assert.EndsWith("/index", ctx.Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Empty(ctx.Render<AcceptedLegals>().FindComponents<Velranex.Legal.Views.Components.LegalStatement.LegalStatementList>());
    }
}
