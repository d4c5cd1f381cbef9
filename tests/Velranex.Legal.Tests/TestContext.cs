using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Velranex.Authentication;
using Velranex.Core.Services;
using Velranex.Legal.Views.Helpers;

namespace Velranex.Legal.Tests;

/// <summary>
/// A bUnit context joined as the host joins the module: MudBlazor, the core, the module and a signed-in user.
/// </summary>
public static class TestContext
{
    public static BunitContext Create(AuthorityToken? user = null)
    {
        var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        var authentication = new ServerAuthenticationStateProvider();
        authentication.SetAuthenticationState(Task.FromResult(new AuthenticationState(
            (user ?? new AuthorityToken { UserId = "user-1", Name = "Alex", Roles = ["staff"] }).ToPrincipal("test"))));
        ctx.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Roles:0:Identifier"] = "staff",
            ["Roles:0:Name:en"] = "Staff",
            ["Roles:1:Identifier"] = "student",
            ["Roles:1:Name:en"] = "Student"
        }).Build());
        ctx.Services.AddMudServices();
        ctx.Services.AddVelranexCore();
        ctx.Services.AddFendaRaLegal();
        ctx.Services.AddAuthorizationCore();
        ctx.Services.AddCascadingAuthenticationState();
        ctx.Services.AddScoped<AuthenticationStateProvider>(_ => authentication);
        return ctx;
    }

    public static IRenderedComponent<MudDialogProvider> RenderDialogProvider(this BunitContext ctx)
    {
        ctx.Render<MudPopoverProvider>();
        return ctx.Render<MudDialogProvider>();
    }
}
