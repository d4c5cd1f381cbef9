// Stand-in for the application's core: progress bar, dialogs and messages over MudBlazor's services.
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Views.Components.Dialog;

namespace Velranex.Core.Views.ViewLogic;

public class PopupService(IDialogService dialogService, ISnackbar snackbar, ILocalizationService localization)
{
    public async Task<IDialogReference> ShowProgressBar()
    {
        var progressBar = await dialogService.ShowAsync<ProgressDialog>(null, new DialogOptions { BackdropClick = false, CloseOnEscapeKey = false, NoHeader = true });
        // The dialog provider resumes this call while it goes through its dialogs: yield before another one is added.
        await Task.Yield();
        return progressBar;
    }

    public Task HideProgressBar(IDialogReference progressBar)
    {
        progressBar.Close();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Shows the component as a dialog; Ok with the dialog's data, or Cancel.
    /// </summary>
    public async Task<(PopupDialogResult popupResult, TResult? output)> ShowDialog<TComponent, TResult>(
        Dictionary<string, object?> parameters, DialogOptions? options = null) where TComponent : Microsoft.AspNetCore.Components.IComponent
    {
        var dialogParameters = new DialogParameters();
        foreach (var parameter in parameters)
        {
            dialogParameters.Add(parameter.Key, parameter.Value);
        }

        var dialog = await dialogService.ShowAsync<TComponent>(null, dialogParameters,
            options ?? new DialogOptions { MaxWidth = MaxWidth.Large, FullWidth = true });
        await Task.Yield();
        var result = await dialog.Result;
        return result is null || result.Canceled
            ? (PopupDialogResult.Cancel, default)
            : (PopupDialogResult.Ok, result.Data is TResult output ? output : default);
    }

    /// <summary>
    /// A message with one button (Ok), or with a cancel button too where given (Confirm or Cancel).
    /// </summary>
    public async Task<PopupDialogResult> ShowMessageDialog(PopupSettings settings)
    {
        var result = await dialogService.ShowMessageBox(settings.Title, settings.Message, settings.ConfirmButtonText,
            cancelText: settings.CancelButtonText);
        return result != true ? PopupDialogResult.Cancel : settings.CancelButtonText is null ? PopupDialogResult.Ok : PopupDialogResult.Confirm;
    }

    public Task<PopupDialogResult> ShowMessageDialog<TLanguageModel>(DialogType type, Func<TLanguageModel, string> messageSelector)
        where TLanguageModel : class => ShowMessageDialog(new PopupSettings
        {
            Title = localization.GetString<CoreLanguageModel>(x => type == DialogType.Confirm ? x.Popups.Confirm : x.Popups.Warning),
            Message = localization.GetString(messageSelector),
            ConfirmButtonText = localization.GetString<CoreLanguageModel>(x => x.General.Ok),
            CancelButtonText = type == DialogType.Confirm ? localization.GetString<CoreLanguageModel>(x => x.General.Cancel) : null
        });

    public void ShowMessage(string message, Severity severity) => snackbar.Add(message, severity);
}

/// <summary>
/// Default messages for the result of a create or an edit.
/// </summary>
public static class DefaultErrorProvider
{
    public static Task ShowDefaultCreateSuccessMessage(BackendResult result, PopupService popupService) =>
        Show(result, popupService, x => x.Popups.CreateSuccess);

    public static Task ShowDefaultEditSuccessMessage(BackendResult result, PopupService popupService) =>
        Show(result, popupService, x => x.Popups.EditSuccess);

    private static Task Show(BackendResult result, PopupService popupService, Func<CoreLanguageModel, string> success)
    {
        var texts = RegisteredLanguageModels.Get<CoreLanguageModel>();
        popupService.ShowMessage(result.Success ? success(texts) : result.Message ?? texts.Popups.Error,
            result.Success ? Severity.Success : Severity.Error);
        return Task.CompletedTask;
    }
}
