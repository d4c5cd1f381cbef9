/*
 * Runs on a re-login event and shows each of the user's own acceptable legal documents in a
 * dialog, one after another, behind a progress bar. The service list supplies the dialog text, and
 * a mapped copy supplies the creation date. A confirmed selection is sent back to the legal
 * service. A declined or empty selection shows a warning and makes the handler return false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Views.Components.EventManager;
using Velranex.Core.Views.ViewLogic;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Models.Languages;
using Velranex.Legal.Views.Components.LegalStatement;
using Microsoft.AspNetCore.Components;

namespace Velranex.Legal.Views.Components;

public class UserLoggedInLegalHandler : ClinSysEventHandlerComponentBase
{
    [Inject] public PopupService PopupService { get; set; } = null!;
    [Inject] public ILegalService LegalService { get; set; } = null!;
    [Inject] public IMapper Mapper { get; set; } = null!;
    [Inject] public ILocalizationService LocalizationService { get; set; } = null!;
    
    public override int Priority => 1;
    public override EventType EventTypeToHandle => EventType.RelogIn;
    public override bool LogoutWhenFailed => true;

    /// <summary>
    /// The loop does not stop after a decline, so every document is still shown. The result is
    /// false if any document is declined or if any AcceptStatement call returns false.
    /// </summary>
    public override async Task<bool> HandleEvent()
    {
        var popup = await PopupService.ShowProgressBar();
        // Starts as true, so an empty document list gives success.
        var returnValue = true;
        try
        {
            var acceptableDocuments = await LegalService.GetOwnAcceptableDocuments();
        
            foreach (var document in acceptableDocuments)
            {
                // The mapped document feeds CreatedAt and is the object passed to AcceptStatement.
                var legalDocument = Mapper.Map<Models.LegalDocument>(document);
                var result = await PopupService.ShowDialog<LegalStatementDialog, List<int>>(parameters: new Dictionary<string, object?>
                {
                    [nameof(LegalStatementDialog.Content)] = document.Content,
                    [nameof(LegalStatementDialog.Title)] = document.Title,
                    [nameof(LegalStatementDialog.Description)] = document.Description,
                    [nameof(LegalStatementDialog.CreatedAt)] = legalDocument.CreatedAt,
                    [nameof(LegalStatementDialog.IsReadOnly)] = false
                });
            
                // Pressing Ok with a null or empty selection counts as a decline. Writing "&&
                // returnValue" after the call keeps an earlier failure and still sends each
                // acceptance.
                if(result.popupResult == PopupDialogResult.Ok && result.output is { Count: > 0 })
                    returnValue = await LegalService.AcceptStatement(legalDocument, result.output) && returnValue;
                else
                {
                    await PopupService.ShowMessageDialog(new PopupSettings
                    {
                        Title = LocalizationService.GetString<CoreLanguageModel>(x => x.Popups.Warning),
                        Message = LocalizationService.GetString<LegalLanguageModel>(x => x.Pages.Legal.CancelAcceptableLegalMessage),
                        ConfirmButtonText = LocalizationService.GetString<CoreLanguageModel>(x => x.General.Ok),
                    });
                    returnValue = false; //ak nechce prijat, skonci v aplikacii
                }
            }
        }
        finally
        {
            // The progress bar opened before the loop is closed here, after every dialog, also
            // when one of them throws.
            await PopupService.HideProgressBar(popup);
        }

        return returnValue;
    }
}
