/*
 * Code-behind for an editor that changes a LegalContent's localized text, its modifications and
 * its list of acceptable statements. Each handler writes straight into the bound Content object
 * and then raises ContentChanged with that same object. OnParametersSet keeps the content text's
 * languages in step with SupportedLanguages. New statements are seeded from the cached language
 * list, so parameters must have been set at least once before one is added.
 */
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.General.RichText;
using Velranex.Core.Views.Components.Language;
using Velranex.Legal.Models.Languages;
using Velranex.Legal.Models;
using Microsoft.AspNetCore.Components;

namespace Velranex.Legal.Views.Components.LegalDocument;

public partial class LegalContentEditor : ComponentBase
{
    /// <summary>
    /// Holds the SupportedLanguages list last synced into Content.Text; null before the first
    /// parameter set, which forces the initial sync.
    /// </summary>
    private List<string>? supportedLangs = null!;

    [Parameter][EditorRequired] public List<string> SupportedLanguages { get; set; } = null!;

    [Parameter] public LegalContent Content { get; set; } = null!;
    [Parameter] public EventCallback<LegalContent> ContentChanged { get; set; }

    [Parameter] public bool IsCreating { get; set; }
    [Inject] private ILocalizationService localization { get; set; } = null!;

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // SequenceEqual compares in order, so a reordered list also triggers a resync.
        if (supportedLangs is null || !SupportedLanguages!.SequenceEqual(supportedLangs))
        {
            supportedLangs = SupportedLanguages;
            Content.Text.UpdateLocalizedString(supportedLangs);
        }
    }

    /// <summary>
    /// Each new statement starts with an empty string for every cached language.
    /// </summary>
    private void AddNewStatement() =>
        Content.AcceptableStatements.Add(new()
        {
            Text = new LocalizedString(supportedLangs!.ToDictionary(x => x, x => string.Empty))
        });

    /// <summary>
    /// statementIndex must lie within the list, or RemoveAt throws.
    /// </summary>
    private void RemoveNewStatement(int statementIndex)
    {
        Content.AcceptableStatements.RemoveAt(statementIndex);
        ContentChanged.InvokeAsync(Content);
    }

    private void ChangeContentText(string lang, string input)
    {
        Content.Text[lang] = input;
        ContentChanged.InvokeAsync(Content);
    }

    private void ChangedModifications(LocalizedString modifications)
    {
        Content.Modifications = modifications;
        ContentChanged.InvokeAsync(Content);
    }

    private void ChangedStatementText(int index, string lang, string input)
    {
        Content.AcceptableStatements[index].Text[lang] = input;
        ContentChanged.InvokeAsync(Content);
    }

    private void ChangedStatementRequired(int index, bool input)
    {
        Content.AcceptableStatements[index].Required = input;
        ContentChanged.InvokeAsync(Content);
    }
}
