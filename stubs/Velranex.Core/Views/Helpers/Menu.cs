// Stand-in for the application's core: the elements that modules add to the menu.
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;

namespace Velranex.Core.Views.Helpers.Menu;

public abstract class MenuElement
{
    /// <summary>
    /// Identifier of a group.
    /// </summary>
    public string? Identifier { get; set; }

    /// <summary>
    /// Group of an item.
    /// </summary>
    public string? GroupId { get; set; }

    public string? Href { get; set; }
    public string Icon { get; set; } = string.Empty;
    public int OrderNumber { get; set; }

    public abstract string GetName(ILocalizationService localization);

    public virtual bool IsVisible(IUiService uiService) => true;
}

public class MenuGroup<TLanguageModel> : MenuElement where TLanguageModel : class
{
    public Func<TLanguageModel, string> NameSelector { get; set; } = _ => string.Empty;

    public override string GetName(ILocalizationService localization) => localization.GetString(NameSelector);
}

public class MenuItem<TUiSettings, TLanguageModel> : MenuGroup<TLanguageModel>
    where TUiSettings : UiSettingsModel
    where TLanguageModel : class
{
    public Func<TUiSettings, bool> UiSettingsSelector { get; set; } = _ => true;

    /// <summary>
    /// Shown only where its UI setting is true.
    /// </summary>
    public override bool IsVisible(IUiService uiService) =>
        uiService.Settings.GetValueOrDefault(typeof(TUiSettings).Name) is TUiSettings settings && UiSettingsSelector(settings);
}
