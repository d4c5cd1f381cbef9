// Stand-in for the application's core: a text given per two-letter language code.
namespace Velranex.Core.Shared.General;

/// <summary>
/// Text per two-letter language code.
/// </summary>
public class LocalizedString : Dictionary<string, string>
{
    public LocalizedString()
    {
    }

    public LocalizedString(Dictionary<string, string> texts) : base(texts)
    {
    }
}
