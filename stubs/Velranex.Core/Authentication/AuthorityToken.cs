// Stand-in for the application's authentication: the signed-in user's data, read from the claims
// that the sign-in stand-in of the host issues.
using System.Security.Claims;

namespace Velranex.Authentication;

public class AuthorityToken
{
    public const string BirthDateClaim = "birthdate";
    public const string StudentIdClaim = "student_id";

    public string UserId { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public List<string> Roles { get; set; } = new();
    public DateTime? BirthDate { get; set; }
    public string? StudentId { get; set; }

    public static AuthorityToken FromPrincipal(ClaimsPrincipal user) => new()
    {
        UserId = user.FindFirstValue(ClaimTypes.NameIdentifier) ?? string.Empty,
        Name = user.Identity?.Name ?? string.Empty,
        Roles = user.FindAll(ClaimTypes.Role).Select(x => x.Value).ToList(),
        BirthDate = DateTime.TryParse(user.FindFirstValue(BirthDateClaim), out var birthDate) ? birthDate : null,
        StudentId = user.FindFirstValue(StudentIdClaim)
    };

    public ClaimsPrincipal ToPrincipal(string authenticationType) => new(new ClaimsIdentity(
        new[] { new Claim(ClaimTypes.NameIdentifier, UserId), new Claim(ClaimTypes.Name, Name) }
            .Concat(Roles.Select(x => new Claim(ClaimTypes.Role, x)))
            .Concat(BirthDate is null ? [] : [new Claim(BirthDateClaim, BirthDate.Value.ToString("yyyy-MM-dd"))])
            .Concat(StudentId is null ? [] : [new Claim(StudentIdClaim, StudentId)]),
        authenticationType));
}
