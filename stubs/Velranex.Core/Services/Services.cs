// Stand-in for the application's core services: localization, UI settings, roles, plug-ins and
// outgoing messages.
using System.Globalization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Services;

public class LocalizationService(IConfiguration configuration) : ILocalizationService
{
    public string GetString<TLanguageModel>(Func<TLanguageModel, string> selector) where TLanguageModel : class =>
        selector(RegisteredLanguageModels.Get<TLanguageModel>());

    public string GetString(LocalizedString? text)
    {
        if (text is null || text.Count == 0)
        {
            return string.Empty;
        }

        return text.TryGetValue(ChoseLanguage().TwoLetterISOLanguageName, out var value) ? value : text.Values.First();
    }

    public CultureInfo ChoseLanguage() => new(configuration["Language"] ?? "en");

    public string GetLanguageFlagImagePath(CultureInfo? culture = null) =>
        $"images/flags/{(culture ?? ChoseLanguage()).TwoLetterISOLanguageName}.svg";
}

/// <summary>
/// UI settings of every registered model, each overridable under UiSettings:{model type name}.
/// </summary>
public class UiService(IConfiguration configuration) : IUiService
{
    public IReadOnlyDictionary<string, UiSettingsModel> Settings => IUiService.UiModels.ToDictionary(
        type => type.Name,
        type =>
        {
            var model = (UiSettingsModel)Activator.CreateInstance(type)!;
            configuration.GetSection($"UiSettings:{type.Name}").Bind(model);
            return model;
        });
}

/// <summary>
/// Roles of the application, taken from the Roles setting into the backend.
/// </summary>
public class UserRoleService : IUserRoleService
{
    private readonly InMemoryBackend backend;

    public UserRoleService(IConfiguration configuration, InMemoryBackend backend)
    {
        this.backend = backend;
        backend.Seed(configuration.GetSection("Roles").Get<List<UserRole>>() ?? new());
    }

    public async Task<IEnumerable<UserRole>> Get(QueryObject query) => await backend.Get<UserRole>(query);
}

public class ModelPluginContainer : IModelPluginContainer
{
    private readonly List<object> plugins = new();

    public void Register<T>(IModelPlugin<T> plugin) => plugins.Add(plugin);

    public IReadOnlyList<IModelPlugin<T>> QueryModelPlugin<T>() => plugins.OfType<IModelPlugin<T>>().ToList();
}

/// <summary>
/// Stand-in for the message bus to other services: records and logs each message sent.
/// </summary>
public class OutgoingMessages(ILogger<OutgoingMessages> logger)
{
    private readonly List<object> sent = new();

    public IReadOnlyList<object> Sent
    {
        get
        {
            lock (sent)
            {
                return sent.ToList();
            }
        }
    }

    public Task Publish(object message)
    {
        lock (sent)
        {
            sent.Add(message);
        }

        logger.LogInformation("Outgoing message {Type}", message.GetType().Name);
        return Task.CompletedTask;
    }
}
