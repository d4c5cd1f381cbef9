using Velranex.Core.Models.UI;

namespace Velranex.Legal.Models.UI;

/// <summary>
/// Whether each page of the legal module and its menu item show.
/// </summary>
public class LegalUiSettingsModel : UiSettingsModel
{
    public bool LegalDocuments { get; set; } = true;
    public bool LegalStatements { get; set; } = true;
    public bool AcceptedLegals { get; set; } = true;
}
