/*
 * Shows the edit dialog for a legal document, open only to users who meet the legal document list
 * policy. The generic base class loads, edits and saves the entity. After a save that reports
 * success, the dialog sends the saved document's name, content, machine-translation flag and
 * language to the legal service for translation.
 */
using System.Linq.Expressions;
using Velranex.Core.Interfaces.Controllers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Dialog;
using Velranex.Core.Views.Components.DialogProcess;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Models.UI;
using Velranex.Legal.Shared.Document.Commands;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Extensions.Messages;
using Velranex.Legal.Models.Languages;
using Velranex.Core.Views.Components.ExtendedBase;
using Microsoft.AspNetCore.Authorization;
using Velranex.Legal.Shared.Document.Messages;
using Velranex.Core.Models;
using Velranex.Legal.Views.Components.ConfigureServices.Authorize;
using System;
using System.Threading.Tasks;
using Velranex.Core.Submittion.Interfaces;
using System.Security.Claims;
using Velranex.Authentication;
using Velranex.Reporting.Shared.Enumerations;
using Velranex.Core.Services;
using Velranex.Legal.Shared.DocumentInLanguage.Messages;
using Velranex.Legal.Shared.LegalMachineTranslation.Messages;

namespace Velranex.Legal.Views.Components.LegalDocument;

/// <summary>
/// Class for monitoring a document dialog.
/// </summary>
[Authorize(Policy = AuthorizeLegalPolicyConstants.LEGAL_DOCUMENT_UI_LIST_POLICY)]
public sealed partial class LegalDocumentFormDialog
                           : TableSettingsCommonDialogUiElement<LegalUiSettingsModel
                                                              , LegalLanguageModel
                                                              , LegalDocumentModel
                                                              , SaveLegalDocumentCommand
                                                              , GetLegalDocumentCommand
                                                              , ILegalService>
{
    /// <summary>
    /// Gets or sets document group type.
    /// </summary>
    [Parameter]
    public BaseLegalDocumentGroupType DocumentGroupType { get; set; }

    /// <summary>
    /// Method for saving an entity.
    /// </summary>
    protected override async Task<bool?> SaveCommandAsync()
    {
        // The base save reports its outcome as a nullable flag. The base class also owns the
        // entity being edited.
        var saveResult = await base.SaveCommandAsync();

        // Only an explicit true starts translation. Both false and null skip it and pass straight
        // through to the return.
        if (saveResult == true)
        {
            // The message is built from the entity after the save. A null MachineTranslate is sent
            // as false.
            var messageToSend = new TranslateLegalMessageCommand
            {
                    OriginalDocumentName = InternalParameters.Entity.Name,
                    OriginalDocumentContent = InternalParameters.Entity.Content,
                    OriginalDocumentMachineTranslate = InternalParameters.Entity.MachineTranslate ?? false,
                    OriginalDocumentLanguageId = InternalParameters.Entity.LanguageId
            };

            // The translation request is awaited, so the save result is returned only after it
            // finishes. If it throws, the exception leaves this method even though the entity is
            // already saved.
            await service.TranslateDocumentAsync(messageToSend);
        }

        // The base result is returned unchanged, so callers see only the save outcome and nothing
        // about translation.
        return saveResult;
    }
}
