// Stand-in for the application's core: a language that a user can pick.
using System.Globalization;

namespace Velranex.Core.Views.Components.Language;

public record LanguageData
{
    public CultureInfo CultureInfo { get; init; } = CultureInfo.InvariantCulture;
    public string LanguageFlagImagePath { get; init; } = string.Empty;
}
