// Stand-in for the application's core: registration of the core services.
using Microsoft.Extensions.DependencyInjection;
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Services;

public static class CoreServiceCollectionExtensions
{
    /// <summary>
    /// Registers the core services; needs IConfiguration and MudBlazor's services.
    /// </summary>
    public static IServiceCollection AddVelranexCore(this IServiceCollection services) => services
        .AddSingleton<InMemoryBackend>()
        .AddSingleton<OutgoingMessages>()
        .AddSingleton<ILocalizationService, LocalizationService>()
        .AddSingleton<IUiService, UiService>()
        .AddSingleton<IUserRoleService, UserRoleService>()
        .AddSingleton<IModelPluginContainer, ModelPluginContainer>()
        .AddScoped<PopupService>();
}
