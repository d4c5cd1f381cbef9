// Stand-in for the application's core: bases of the dialogs that edit one entity.
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Interfaces.Controllers;
using Velranex.Core.Models;
using Velranex.Core.Models.UI;
using Velranex.Core.Submittion.Interfaces;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DialogProcess;

namespace Velranex.Core.Views.Components.ExtendedBase;

public abstract class TableSettingsCommonDialogUiElement<TUiSettings, TLanguageModel, TModel, TSaveCommand, TGetCommand, TService> : UiElement
    where TUiSettings : UiSettingsModel
    where TLanguageModel : class
    where TModel : class, IEntity, new()
    where TSaveCommand : ISaveCommand<TModel>, new()
    where TGetCommand : IGetCommand, new()
    where TService : IMessageHandler<TSaveCommand, TModel?>, IMessageHandler<TGetCommand, TModel?>
{
    [Parameter] public InternalParameters<TModel> InternalParameters { get; set; } = new();

    [Inject] protected TService service { get; set; } = default!;

    /// <summary>
    /// A stored entity is loaded afresh before the dialog shows it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (InternalParameters.Entity.EntryId != 0)
        {
            InternalParameters.Entity = await ((IMessageHandler<TGetCommand, TModel?>)service)
                .Send(new TGetCommand { EntryId = InternalParameters.Entity.EntryId }) ?? InternalParameters.Entity;
        }
    }

    /// <summary>
    /// Runs the save step; true with the saved entity in InternalParameters.Entity, else false.
    /// </summary>
    protected virtual async Task<bool?> SaveCommandAsync()
    {
        var saved = await SaveEntityAsync();
        if (saved is null)
        {
            return false;
        }

        InternalParameters.Entity = saved;
        return true;
    }

    /// <summary>
    /// The save step: by default the save command through the service.
    /// </summary>
    protected virtual Task<TModel?> SaveEntityAsync() =>
        ((IMessageHandler<TSaveCommand, TModel?>)service).Send(new TSaveCommand { Entity = InternalParameters.Entity });
}

/// <summary>
/// A dialog whose steps edit one entity and close with it once saved.
/// </summary>
public abstract class StepDialogUiElement<TUiSettings, TLanguageModel, TModel, TSaveCommand, TGetCommand, TService>
    : TableSettingsCommonDialogUiElement<TUiSettings, TLanguageModel, TModel, TSaveCommand, TGetCommand, TService>
    where TUiSettings : UiSettingsModel
    where TLanguageModel : class
    where TModel : class, IEntity, new()
    where TSaveCommand : ISaveCommand<TModel>, new()
    where TGetCommand : IGetCommand, new()
    where TService : IMessageHandler<TSaveCommand, TModel?>, IMessageHandler<TGetCommand, TModel?>
{
    [CascadingParameter] public MudDialogInstance MudDialog { get; set; } = default!;

    protected async Task SaveAndCloseAsync()
    {
        if (await SaveCommandAsync() == true)
        {
            MudDialog.Close(DialogResult.Ok(InternalParameters.Entity));
        }
    }
}
