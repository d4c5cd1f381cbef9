// Stand-in for the application's core: service interfaces and message contracts.
using System.Globalization;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.UI;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Interfaces.Services
{
    public interface ILocalizationService
    {
        string GetString<TLanguageModel>(Func<TLanguageModel, string> selector) where TLanguageModel : class;

        /// <summary>
        /// The text in the chosen language, else the first one.
        /// </summary>
        string GetString(LocalizedString? text);

        CultureInfo ChoseLanguage();

        string GetLanguageFlagImagePath(CultureInfo? culture = null);
    }

    public interface IUiService
    {
        private static readonly List<Type> uiModels = new();

        /// <summary>
        /// UI settings model types registered by the modules.
        /// </summary>
        static IReadOnlyList<Type> UiModels
        {
            get
            {
                lock (uiModels)
                {
                    return uiModels.ToList();
                }
            }
        }

        static void AddUiModel(Type type)
        {
            lock (uiModels)
            {
                if (!uiModels.Contains(type))
                {
                    uiModels.Add(type);
                }
            }
        }

        /// <summary>
        /// Settings per model type name.
        /// </summary>
        IReadOnlyDictionary<string, UiSettingsModel> Settings { get; }
    }

    public interface IUserRoleService
    {
        Task<IEnumerable<UserRole>> Get(QueryObject query);
    }
}

namespace Velranex.Core.Interfaces.Controllers
{
    /// <summary>
    /// Handles one kind of message (query or command) and returns its result.
    /// </summary>
    public interface IMessageHandler<in TMessage, TResult>
    {
        Task<TResult> Send(TMessage message);
    }
}

namespace Velranex.Core.Extensions.Messages
{
    /// <summary>
    /// Result of a list query.
    /// </summary>
    public interface IListResult<TModel>
    {
        List<TModel> Items { get; set; }
    }
}

namespace Velranex.Core.Submittion.Interfaces
{
    public interface ISaveCommand<TModel>
    {
        TModel Entity { get; set; }
    }

    public interface IGetCommand
    {
        int EntryId { get; set; }
    }

    public interface IDeleteCommand
    {
        List<int> EntryIds { get; set; }
    }
}

namespace Velranex.Core.Interfaces.Plugin
{
    /// <summary>
    /// A plug-in that extends a model.
    /// </summary>
    public interface IModelPlugin<T>
    {
    }

    public interface IModelPluginContainer
    {
        void Register<T>(IModelPlugin<T> plugin);

        IReadOnlyList<IModelPlugin<T>> QueryModelPlugin<T>();
    }
}
