// Stand-in for the application that loads the legal module: MudBlazor, the core stand-ins, the
// module and a sign-in stand-in that signs in the user of the settings.
using Microsoft.AspNetCore.Authentication;
using MudBlazor.Services;
using Velranex.Core.Services;
using Velranex.Host;
using Velranex.Host.Components;
using Velranex.Legal.Views.Helpers;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
builder.Services.AddVelranexCore();
builder.Services.AddFendaRaLegal();
builder.Services.AddAuthentication(SettingsSignInHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, SettingsSignInHandler>(SettingsSignInHandler.SchemeName, null);
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();

var app = builder.Build();

app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Velranex.Legal.Views.Helpers.ServiceCollectionExtensions).Assembly);

app.Run();
