// Stand-in for the application's core: the core's texts and the registry of language models.
namespace Velranex.Core.Models.Language;

/// <summary>
/// Language models registered by the core and the modules; one instance per type.
/// </summary>
public static class RegisteredLanguageModels
{
    private static readonly Dictionary<Type, object> models = new() { [typeof(CoreLanguageModel)] = new CoreLanguageModel() };

    public static void RegisterModel(object model)
    {
        lock (models)
        {
            models[model.GetType()] = model;
        }
    }

    public static T Get<T>() where T : class
    {
        lock (models)
        {
            return (T)models[typeof(T)];
        }
    }
}

/// <summary>
/// English texts of the core.
/// </summary>
public class CoreLanguageModel
{
    public GeneralTexts General { get; set; } = new();
    public PopupTexts Popups { get; set; } = new();
    public LanguageSelectorTexts LanguageSelector { get; set; } = new();

    public class GeneralTexts
    {
        public string Save { get; set; } = "Save";
        public string Cancel { get; set; } = "Cancel";
        public string Ok { get; set; } = "Ok";
        public string Close { get; set; } = "Close";
        public string New { get; set; } = "New";
        public string Edit { get; set; } = "Edit";
        public string View { get; set; } = "View";
        public string Copy { get; set; } = "Copy";
        public string Delete { get; set; } = "Delete";
        public string Search { get; set; } = "Search";
        public string Home { get; set; } = "Home";
        public ThreeStateSelectTexts ThreeStateSelect { get; set; } = new();
    }

    public class ThreeStateSelectTexts
    {
        public string Yes { get; set; } = "Yes";
        public string No { get; set; } = "No";
    }

    public class PopupTexts
    {
        public string Warning { get; set; } = "Warning";
        public string Confirm { get; set; } = "Confirm";
        public string ConfirmMessage { get; set; } = "Are you sure?";
        public string DeleteMessage { get; set; } = "Delete the selected items?";
        public string CreateSuccess { get; set; } = "Created successfully.";
        public string EditSuccess { get; set; } = "Saved successfully.";
        public string Error { get; set; } = "The request failed.";
    }

    public class LanguageSelectorTexts
    {
        public string Label { get; set; } = "Languages";
        public LanguageTexts Language { get; set; } = new();
    }

    public class LanguageTexts
    {
        public Dictionary<string, string> CultureNames { get; set; } = new()
        {
            ["en"] = "English",
            ["de"] = "German",
            ["fr"] = "French",
            ["sk"] = "Slovak"
        };
    }
}
