using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.Components.Menu;
using Velranex.Core.Views.Helpers.Menu;
using Velranex.Legal.Implementations.Helpers;
using Velranex.Legal.Implementations.Services;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models.Languages;
using Velranex.Legal.Models.UI;
using Velranex.Legal.Views.Components;

namespace Velranex.Legal.Views.Helpers;

/// <summary>
/// Registration of the legal module.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Address of the legal documents page.
    /// </summary>
    public const string URL_LEGAL_DOCUMENT = "/legaldocuments";

    /// <summary>
    /// Address of the legal statements page.
    /// </summary>
    public const string URL_LEGAL_STATEMENT = "/legalstatements";

    /// <summary>
    /// Address of the accepted legal statements page.
    /// </summary>
    public const string URL_ACCEPTED_LEGAL = "/acceptedlegals";

    /// <summary>
    /// Identifier of the document menu group.
    /// </summary>
    private const string DOCUMENT_GROUP_MENU = "document";

    /// <summary>
    /// Icon of the legal menu elements.
    /// </summary>
    private const string LEGAL_MENU_ICON = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M4,7h16v2H4V7z M4,13h16v-2H4V13z M4,17h7v-2H4V17z M4,21h7v-2H4V21z M15.41,18.17L14,16.75l-1.41,1.41L15.41,21L20,16.42 L18.58,15L15.41,18.17z M4,3v2h16V3H4z\"/></g>";

    /// <summary>
    /// Registers the languages, UI settings, services and menu of the legal module.
    /// </summary>
    /// <param name="services">Service collection.</param>
    public static IServiceCollection AddFendaRaLegal(this IServiceCollection services)
    {
        // Registers the module's language model, UI settings model and login event handler before
        // services, so they are known when the module's pages and menu first use them.
        RegisteredLanguageModels.RegisterModel(new LegalLanguageModel());
        IUiService.AddUiModel(typeof(LegalUiSettingsModel));
        EventManager.RegisterEventHandlerComponent(typeof(UserLoggedInLegalHandler));

        // Allowing null collections keeps null source collections as null instead of mapping them
        // to empty ones.
        services = services.AddAutoMapper(cfg => cfg.AllowNullCollections = true, typeof(LegalMapperDefinitions));
        services = services.AddScoped<ILegalService, LegalService>();

        // The menu is built on request through the callback rather than once at registration.
        NavMenu.ModuleMenus.Add(_ => SetMenuElements());

        return services;
    }

    /// <summary>
    /// Creates the menu elements of the legal module.
    /// </summary>
    private static Task<List<MenuElement>> SetMenuElements()
    {
        // The group and its three items are joined by the shared group identifier; OrderNumber
        // sets the order of the group among groups and of the items within it.
        var menuElements = new List<MenuElement>
        {
            new MenuGroup<LegalLanguageModel>
            {
                // Every item below uses this identifier as its GroupId, so changing it means
                // changing all of them.
                Identifier = DOCUMENT_GROUP_MENU,
                NameSelector = x => x.Menu.Statements,
                Icon = LEGAL_MENU_ICON,
                OrderNumber = 10
            },
            new MenuItem<LegalUiSettingsModel, LegalLanguageModel>
            {
                GroupId = DOCUMENT_GROUP_MENU,
                NameSelector = x => x.Menu.Statements,
                UiSettingsSelector = x => x.LegalDocuments,
                Href = "./legaldocuments",
                Icon = LEGAL_MENU_ICON,
                OrderNumber = 1
            },
            new MenuItem<LegalUiSettingsModel, LegalLanguageModel>
            {
                GroupId = DOCUMENT_GROUP_MENU,
                NameSelector = x => x.Menu.LegalStatements,
                UiSettingsSelector = x => x.LegalStatements,
                Href = "./legalstatements",
                Icon = LEGAL_MENU_ICON,
                OrderNumber = 2
            },
            new MenuItem<LegalUiSettingsModel, LegalLanguageModel>
            {
                GroupId = DOCUMENT_GROUP_MENU,
                NameSelector = x => x.Menu.AcceptedStatements,
                UiSettingsSelector = x => x.AcceptedLegals,
                Href = "./acceptedlegals",
                Icon = LEGAL_MENU_ICON,
                OrderNumber = 3
            }
        };

        // The list is built synchronously and wrapped in a finished task to fit the menu callback
        // signature.
        return Task.FromResult(menuElements);
    }
}
