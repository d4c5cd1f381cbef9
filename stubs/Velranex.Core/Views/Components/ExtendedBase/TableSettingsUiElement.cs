// Stand-in for the application's core: base of the pages that list entities in a data grid.
using Microsoft.AspNetCore.Components;
using Velranex.Core.Extensions.Messages;
using Velranex.Core.Interfaces.Controllers;
using Velranex.Core.Models;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Submittion.Interfaces;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Components.DialogProcess;
using Velranex.Core.Views.Helpers.DataGrid;
using Velranex.Core.Views.ViewLogic;

namespace Velranex.Core.Views.Components.ExtendedBase;

public abstract class TableSettingsUiElement<TModel, TTableSettings, TUiSettings, TLanguageModel, TListQuery, TListResult,
    TSaveCommand, TGetCommand, TDeleteCommand, TService> : UiElement
    where TModel : class, IEntity, new()
    where TTableSettings : TableSettingsModel, new()
    where TUiSettings : UiSettingsModel
    where TLanguageModel : class
    where TListResult : IListResult<TModel>
    where TSaveCommand : ISaveCommand<TModel>
    where TGetCommand : IGetCommand
    where TDeleteCommand : IDeleteCommand, new()
    where TService : IMessageHandler<TListQuery, TListResult>, IMessageHandler<TDeleteCommand, bool>
{
    [Inject] protected TService service { get; set; } = default!;

    [Inject] protected PopupService Popups { get; set; } = default!;

    public TTableSettings TableSettings { get; set; } = new();

    public InternalParameters<TModel> InternalParameters { get; set; } = new();

    protected List<TModel> Items { get; private set; } = new();

    /// <summary>
    /// The grid's selection; TableSettings.SelectedRows holds the same rows.
    /// </summary>
    protected HashSet<TModel> SelectedItems { get; private set; } = new();

    protected TModel? SelectedItem => SelectedItems.FirstOrDefault();

    /// <summary>
    /// The list query of the current search.
    /// </summary>
    protected abstract TListQuery CreateListQuery();

    protected override Task OnInitializedAsync() => LoadAsync();

    protected async Task LoadAsync()
    {
        Items = (await ((IMessageHandler<TListQuery, TListResult>)service).Send(CreateListQuery())).Items;
        SelectedRowsChanged(new());
    }

    protected void SelectedRowsChanged(HashSet<TModel> rows)
    {
        SelectedItems = rows;
        TableSettings.SelectedRows = rows.Cast<object>().ToHashSet();
    }

    /// <summary>
    /// Opens the dialog and reloads the list after Ok.
    /// </summary>
    protected async Task OpenDialogAsync<TDialog>(Dictionary<string, object?> parameters) where TDialog : IComponent
    {
        var (result, _) = await Popups.ShowDialog<TDialog, object>(parameters);
        if (result == PopupDialogResult.Ok)
        {
            await LoadAsync();
        }
    }

    /// <summary>
    /// Opens the dialog on the entity, or on a copy of it to be stored as a new one.
    /// </summary>
    protected Task OpenEntityDialogAsync<TDialog>(TModel entity, bool asCopy = false, Dictionary<string, object?>? parameters = null)
        where TDialog : IComponent
    {
        var dialogEntity = ObjectHelper.Clone(entity);
        dialogEntity.EntryId = asCopy ? 0 : entity.EntryId;
        parameters ??= new();
        parameters[nameof(InternalParameters)] = new InternalParameters<TModel> { Entity = dialogEntity };
        return OpenDialogAsync<TDialog>(parameters);
    }

    /// <summary>
    /// Deletes the selected entities after confirmation.
    /// </summary>
    protected async Task DeleteSelectedAsync()
    {
        if (await Popups.ShowMessageDialog<CoreLanguageModel>(DialogType.Confirm, x => x.Popups.DeleteMessage) == PopupDialogResult.Confirm)
        {
            await ((IMessageHandler<TDeleteCommand, bool>)service).Send(new TDeleteCommand
            {
                EntryIds = SelectedItems.Select(x => x.EntryId).ToList()
            });
            await LoadAsync();
        }
    }
}
