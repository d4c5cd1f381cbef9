// Stand-in for the application's core: a component shown only where its UI setting allows.
using Microsoft.AspNetCore.Components;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;

namespace Velranex.Core.Views.Components.Base;

public abstract class UiElement : ComponentBase
{
    [Inject] protected IUiService UiService { get; set; } = default!;

    /// <summary>
    /// Picks this element's setting from the settings per model type name; shown by default.
    /// </summary>
    public virtual Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector => _ => true;

    /// <summary>
    /// Whether the selected setting is true.
    /// </summary>
    protected bool RenderInCurrentScope => UiSettingsSelector(UiService.Settings) is true;

    protected static Func<IReadOnlyDictionary<string, UiSettingsModel>, object> CreateUiSettingsSelector<T>(Func<T?, bool?> selector)
        where T : UiSettingsModel =>
        settings => selector(settings.GetValueOrDefault(typeof(T).Name) as T) ?? false;

    /// <summary>
    /// Text shown for a value or a label key.
    /// </summary>
    protected static string ConvertGenericTypeToString<T>(T value) => value?.ToString() ?? string.Empty;
}
