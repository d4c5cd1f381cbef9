// Stand-in for the application's core: object and localized string helpers.
using System.Text.Json;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Shared.Helpers;

public static class ObjectHelper
{
    /// <summary>
    /// Deep copy through a JSON round trip of the declared type.
    /// </summary>
    public static T Clone<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value))!;
}

public static class LocalizedStringExtensions
{
    /// <summary>
    /// Keeps one entry per listed language (empty where new) and drops the others.
    /// </summary>
    public static void UpdateLocalizedString(this LocalizedString text, List<string> languages)
    {
        foreach (var lang in text.Keys.Except(languages).ToList())
        {
            text.Remove(lang);
        }

        foreach (var lang in languages)
        {
            text.TryAdd(lang, string.Empty);
        }
    }
}
