/*
 * Dialog logic for creating a new content version of a legal document. On initialization it seeds
 * a NewLegalVersion from the last version's content with modifications cleared, and the form edits
 * that object. Saving validates the form, sets the document id, calls the legal service with a
 * success-message callback, and closes the dialog only when a result comes back.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.ViewLogic;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Legal.Views.Components.LegalDocument;

/// <summary>
/// Create new content version for <see cref="LegalDocumentModel"/>
/// </summary>
public partial class CreateLegalContent
{
    /// <summary><inheritdoc/></summary>
    [Inject]
    private PopupService popupService { get; set; } = default!;

    /// <summary><inheritdoc/></summary>
    [Inject]
    private ILegalService legalService { get; set; } = default!;

    /// <summary><inheritdoc/></summary>
    [Inject]
    private ILocalizationService localization { get; set; } = default!;

    /// <summary><inheritdoc/></summary>
    [CascadingParameter]
    public MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary><inheritdoc/></summary>
    [Parameter, EditorRequired]
    public int DocumentId { get; set; }

    /// <summary><inheritdoc/></summary>
    [Parameter, EditorRequired]
    public List<string> SupportedLanguages { get; set; } = default!;

    /// <summary>
    /// Last version of <see cref="LegalContent"/>
    /// </summary>
    [Parameter, EditorRequired]
    public LegalContent LastVersion { get; set; } = default!;

    private NewLegalVersion newVersion = new();
    private MudForm dialogForm = default!;

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Builds the new version from a clone of LastVersion, then clears Modifications so they
        // are not carried over from the previous version.
        newVersion.Content = ObjectHelper.Clone(LastVersion);
        newVersion.Content.Modifications = null;
    }

    private async Task SaveNewContent()
    {
        // Validate must finish before IsValid is read, so the check reflects the current input.
        await dialogForm.Validate();
        if (dialogForm.IsValid)
        {
            newVersion.DocumentId = DocumentId;
            var result = await legalService.CreateNewContentVersion(newVersion,
                response =>
                {
                    return DefaultErrorProvider.ShowDefaultCreateSuccessMessage(response, popupService);
                });
            // On a null result the dialog stays open with the entered data.
            if (result is not null)
            {
                MudDialog?.Close();
            }
        }
    }

    /// <summary>
    /// The ref parameter lets a caller write the converted date straight into a date field it
    /// passes in.
    /// </summary>
    private void ChangedDateValue(ref DateTimeOffset? field, DateTime? input)
    {
        field = InputConverters.DateTimeOffsetToDateTimeConverter.Get(input);
    }
}
