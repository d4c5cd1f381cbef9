// Stand-in for the application's sign-in service: every request is signed in as the user of the
// SignedInUser settings, with no password.
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;
using Velranex.Authentication;

namespace Velranex.Host;

public class SettingsSignInHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder,
    IConfiguration configuration) : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "SettingsSignIn";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var user = configuration.GetSection("SignedInUser").Get<AuthorityToken>();
        return Task.FromResult(user is null
            ? AuthenticateResult.NoResult()
            : AuthenticateResult.Success(new AuthenticationTicket(user.ToPrincipal(SchemeName), SchemeName)));
    }
}
