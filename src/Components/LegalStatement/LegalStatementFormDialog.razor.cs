using System.Linq.Expressions;
using Velranex.Core.Interfaces.Controllers;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Dialog;
using Velranex.Core.Views.Components.DialogProcess;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Models.UI;
using Velranex.Legal.Shared.Statement.Messages;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Velranex.Core.Extensions.Messages;
using Velranex.Core.Services;
using Velranex.Legal.Models.Languages;
using Velranex.Core.Views.Components.ExtendedBase;
using Microsoft.AspNetCore.Authorization;
using Velranex.Legal.Views.Components.ConfigureServices.Authorize;

namespace Velranex.Legal.Views.Components.LegalStatement;

/// <summary>
/// Class for monitoring a legal statement dialog.
/// </summary>
[Authorize(Policy = AuthorizeLegalPolicyConstants.LEGAL_STATEMENT_UI_LIST_POLICY)]
public sealed partial class LegalStatementFormDialog
                           : StepDialogUiElement<LegalUiSettingsModel
                                                , LegalLanguageModel
                                                , LegalStatementModel
                                                , SaveLegalStatementCommand
                                                , GetLegalStatementCommand
                                                , ILegalService>
{
    #region Step dialog settings

    /// <summary>
    /// Check whether the form is valid for step 1.
    /// </summary>
    public bool Step1Valid { get; private set; }

    /// <summary>
    /// The text for setting the text.
    /// </summary>
    public string TextLabel => ConvertGenericTypeToString("Text");
    #endregion //Step dialog settings

    #region Actions

    /// <summary>
    /// Sets whether the statement is obligatory or optional.
    /// </summary>
    /// <param name="changed">Changed value.</param>
    protected void SetIsObligatory(bool? changed)
    {
        // A null value from the check box leaves the entity unchanged.
        if (changed == null)
        {
            return;
        }

        InternalParameters.Entity.Obligatory = (bool) changed;

        // An obligatory statement has no default state, so the default flag is cleared to null.
        if (changed == true)
        {
            InternalParameters.Entity.IsDefault = null;
        }
        else
        {
            // An optional statement starts out accepted by default.
            InternalParameters.Entity.IsDefault = true;
        }
    }

    /// <summary>
    /// Method to hide the Is default checkbox.
    /// </summary>
    /// <param name="changed">Decides if checkbox is disabled or not.</param>
    protected bool IfObligatoryDisableIsDefault(bool changed)
    {
        // Returns its input unchanged: the is-default box is disabled exactly when the statement
        // is obligatory.
        return changed;
    }
    #endregion //Actions
}
