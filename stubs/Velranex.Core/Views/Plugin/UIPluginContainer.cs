// Stand-in for the application's core: registry of the UI plug-ins that modules add to forms.
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Plugin;

public static class UIPluginContainer
{
    private static readonly List<(Type Model, object Plugin)> plugins = new();

    public static void Register<TModel>(object plugin)
    {
        lock (plugins)
        {
            plugins.Add((typeof(TModel), plugin));
        }
    }

    public static IReadOnlyList<TPlugin>? QueryUIPlugin<TModel, TPlugin>()
    {
        lock (plugins)
        {
            return plugins.Where(x => x.Model == typeof(TModel)).Select(x => x.Plugin).OfType<TPlugin>().ToList();
        }
    }
}

/// <summary>
/// A plug-in that adds a field to a model's form.
/// </summary>
public abstract class UIDialogFormFieldPluginBase<T>
{
    /// <summary>
    /// Hands a changed model back to the form.
    /// </summary>
    public EventCallback<T> RefreshData { get; set; }

    public abstract RenderFragment FormFieldRenderer((T Model, bool IsReadOnly) context);
}
