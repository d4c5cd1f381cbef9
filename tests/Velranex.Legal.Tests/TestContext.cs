/*
 * Provides the shared setup for every test. Create builds a bUnit context with loose JS interop, a
 * fixed authentication state, in-memory configuration and the MudBlazor, core and module
 * registrations. The extension helpers find dialogs, buttons and text fields by their visible text
 * or labels. The assembly attribute makes the tests run one at a time.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Velranex.Authentication;
using Velranex.Core.Services;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Views.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velranex.Legal.Tests;

/// <summary>
/// A bUnit context joined as the host joins the module: MudBlazor, the core, the module and a signed-in user.
/// </summary>
public static class TestContext
{
    /// <summary>
    /// The default signed-in user; tests rely on its user id, its staff role, which matches the
    /// configured role, and its birth date for age rules.
    /// </summary>
    public static readonly AuthorityToken Staff = new() { UserId = "user-1", Name = "Alex", Roles = ["staff"], BirthDate = new DateTime(1990, 4, 12) };

    /// <summary>
    /// Extra settings are appended after the default role entries; a null user signs in Staff.
    /// </summary>
    public static BunitContext Create(AuthorityToken? user = null, Dictionary<string, string?>? settings = null)
    {
        var ctx = new BunitContext();
        // Loose mode returns default values for JS calls made by MudBlazor instead of failing the
        // render.
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        var authentication = new ServerAuthenticationStateProvider();
        // The authentication state is set once and does not change unless the code under test
        // replaces it.
        authentication.SetAuthenticationState(Task.FromResult(new AuthenticationState((user ?? Staff).ToPrincipal("test"))));
        ctx.Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Roles:0:Identifier"] = "staff",
            ["Roles:0:Name:en"] = "Staff"
        }.Concat(settings ?? new())).Build());
        ctx.Services.AddMudServices();
        ctx.Services.AddVelranexCore();
        ctx.Services.AddFendaRaLegal();
        ctx.Services.AddAuthorizationCore();
        ctx.Services.AddCascadingAuthenticationState();
        // Registered last, so resolving AuthenticationStateProvider returns this instance with the
        // state set above rather than any earlier registration.
        ctx.Services.AddScoped<AuthenticationStateProvider>(_ => authentication);
        return ctx;
    }

    public static IRenderedComponent<MudDialogProvider> RenderDialogProvider(this BunitContext ctx)
    {
        // The popover provider is rendered first so that popover-based parts of dialog content
        // have a host.
        ctx.Render<MudPopoverProvider>();
        return ctx.Render<MudDialogProvider>();
    }

    public static ILegalService LegalService(this BunitContext ctx) => ctx.Services.GetRequiredService<ILegalService>();

    /// <summary>
    /// Valid from one day ago to thirty days ahead, so the document counts as current; English is
    /// the only language.
    /// </summary>
    public static LegalDocument Document(string title, params AcceptableStatement[] statements) => new()
    {
        Title = new() { ["en"] = title },
        SupportedLanguages = ["en"],
        ValidFrom = DateTimeOffset.Now.AddDays(-1),
        ValidTo = DateTimeOffset.Now.AddDays(30),
        Content = new() { Text = new() { ["en"] = "<p>Text</p>" }, AcceptableStatements = statements.ToList() }
    };

    public static AcceptableStatement Statement(string text, bool required) => new() { Text = new() { ["en"] = text }, Required = required };

    /// <summary>
    /// Matches the trimmed text exactly; First throws when no button matches and picks the earliest
    /// in markup order when several do.
    /// </summary>
    public static IElement Button<T>(this IRenderedComponent<T> cut, string text) where T : class, Microsoft.AspNetCore.Components.IComponent =>
        cut.FindAll("button").First(x => x.TextContent.Trim() == text);

    /// <summary>
    /// Types into the text field of the given label.
    /// </summary>
    public static void Fill<T>(this IRenderedComponent<T> cut, string label, string value) where T : class, Microsoft.AspNetCore.Components.IComponent =>
        cut.FindComponents<MudTextField<string>>().First(x => x.Instance.Label == label).Find("input, textarea").Change(value);
}
