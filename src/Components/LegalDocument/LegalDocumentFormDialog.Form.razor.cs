/*
 * Drives a dialog form that creates, edits or views a legal document. On initialization it gathers
 * model and field plugins. It then either clones the passed document and rebuilds the language
 * selection from its supported languages, or seeds a new document with the current language and
 * empty localized text and statement. Saving validates the form first and then runs
 * SaveCommandAsync, whose save step picks create or edit, and the dialog closes when that save
 * succeeds.
 */
using Velranex.Core.Interfaces.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.Helpers;
using Velranex.Core.Views.Components.Language;
using Velranex.Core.Views.Helpers.Converters;
using Velranex.Core.Views.Plugin;
using Velranex.Core.Views.ViewLogic;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Shared;
using Velranex.Legal.Shared.Document.Messages;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Velranex.Legal.Views.Components.LegalDocument;

public partial class LegalDocumentFormDialog
{
	[CascadingParameter] public MudDialogInstance MudDialog { get; set; } = null!;
	[Parameter] public Models.LegalDocument? Document { get; set; }
	[Parameter] public bool IsReadOnly { get; set; }

	[Inject] private PopupService popupService { get; set; } = null!;
	[Inject] private IModelPluginContainer modelPluginContainer { get; set; } = null!;
	[Inject] private ILegalService legalService { get; set; } = null!;
	[Inject] private IUserRoleService roleService { get; set; } = null!;
	[Inject] private ILocalizationService localization { get; set; } = null!;

	private LanguageSelector langSelector = null!;
	private MudForm dialogForm = null!;
	private HashSet<LanguageData> selectedLangs = null!;
	private IReadOnlyList<IModelPlugin<Models.LegalDocument>> modelPlugins = null!;

	private Models.LegalDocument documentForm = new();
	private LegalContent newDocumentContent = new();
	private IReadOnlyList<UIDialogFormFieldPluginBase<Models.LegalDocument>> fieldPlugins = new List<UIDialogFormFieldPluginBase<Models.LegalDocument>>();

	/// <summary>
	/// Editing a model document. This document was selected in frontend
	/// </summary>
	private bool IsEditing => !IsReadOnly && Document != null;
	
	/// <summary>
	/// Viewing a document. This document was selected in frontend
	/// </summary>
	private bool IsViewing => IsReadOnly && Document != null;

	/// <summary>
	/// Creating a new document
	/// </summary>
	private bool IsCreating => !IsReadOnly && Document == null;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		
		modelPlugins = modelPluginContainer
			.QueryModelPlugin<Models.LegalDocument>();

		// A null result from the container becomes an empty list, so later use of the field
		// plugins needs no null check.
		fieldPlugins = UIPluginContainer
			.QueryUIPlugin<Models.LegalDocument, UIDialogFormFieldPluginBase<Models.LegalDocument>>()
			?? new List<UIDialogFormFieldPluginBase<Models.LegalDocument>>();
		
		if (IsEditing || IsViewing)
		{
			// The form edits documentForm, while EditDocument passes Document separately to Update
			// alongside it.
			documentForm = ObjectHelper.Clone(Document)!;
			selectedLangs = documentForm.SupportedLanguages
				.Select(x => new LanguageData
				{
					CultureInfo = new(x),
					LanguageFlagImagePath = localization.GetLanguageFlagImagePath(new(x))
				})
				.ToHashSet();
		}
		else if (IsCreating)
		{
			selectedLangs = new()
			{
				new LanguageData
				{
					CultureInfo = localization.ChoseLanguage(),
					LanguageFlagImagePath = localization.GetLanguageFlagImagePath(),
				}
			};

			// Stores only the two-letter code, for example "en" for an English culture, which
			// matches the keys used for the localized text below.
			documentForm.SupportedLanguages = new() { localization.ChoseLanguage().TwoLetterISOLanguageName };

			// One empty entry per selected language, keyed by two-letter code, so each language
			// has a text slot from the start.
			newDocumentContent.Text = new LocalizedString(
				selectedLangs.ToDictionary(
					x => x.CultureInfo.TwoLetterISOLanguageName,
					x => string.Empty));
			newDocumentContent.AcceptableStatements = new()
			{
				new()
				{
					Text = new LocalizedString(
						selectedLangs.ToDictionary(
							x => x.CultureInfo.TwoLetterISOLanguageName,
							x => string.Empty))
				}
			};
		}
	}

	private void ChangedSelectedLangs(HashSet<LanguageData> langs)
	{
		selectedLangs = langs;

		// Distinct matters when cultures share a code: en-US and en-GB both give "en", so the list
		// holds a single "en".
		documentForm.SupportedLanguages = langs
			.Select(x => x.CultureInfo.TwoLetterISOLanguageName)
			.Distinct()
			.ToList();
	}

	private async Task<IEnumerable<UserRole>> LoadRolesByIds(IEnumerable<string> ids)
	{
		// Results are capped at ten, so passing more than ten ids returns at most ten roles.
		var query = QueryObject.CreateNew()
			.AddFilter("Identifier", ids, FilterType.In)
			.AddLimit(10);
		
		return await roleService.Get(query);
	}
	
	private async Task<IEnumerable<UserRole>> SearchUserRole(string input)
	{
		var query = QueryObject.CreateNew()
			.AddLimit(10);

		// Null or empty input adds no name filter, so the query returns up to ten roles
		// unfiltered.
		if (!string.IsNullOrEmpty(input))
		{
			query.AddFilter("Name", input, FilterType.Like);
		}

		return await roleService.Get(query);
	}

	private async Task SaveLegalDocument()
	{
		// Validate must run before IsValid is read, and an invalid form simply skips saving.
		await dialogForm.Validate();
		
		if (dialogForm.IsValid)
		{
			await SaveCommandAsync();
		}
	}

	/// <summary>
	/// The save step of <see cref="SaveCommandAsync"/>: create or edit, with their messages.
	/// </summary>
	protected override async Task<LegalDocumentModel?> SaveEntityAsync()
	{
		// View mode matches neither branch and falls through to null.
		if (IsCreating)
		{
			return await Create();
		}
		else if (IsEditing)
		{
			return await EditDocument();
		}

		return null;
	}

	private async Task<LegalDocumentModel?> Create()
	{
		documentForm.Content = newDocumentContent;
		// A new document always starts with a fresh Modifications instance, whatever the content
		// held before.
		documentForm.Content.Modifications = new();
		
		var result = await legalService.Create(documentForm,
			response =>
			{
				return DefaultErrorProvider.ShowDefaultCreateSuccessMessage(response, popupService);
			});

		if (result != null)
		{
			// Closes only when the service returned a model, so a failed create leaves the dialog
			// open for correction.
			MudDialog?.Close();
		}

		return result;
	}

	private async Task<LegalDocumentModel?> EditDocument()
	{
		// The callback shows the standard edit success message using the returned response.
		var result = await legalService.Update(documentForm.EntryId, Document!, documentForm, null, null,
			response =>
			{
				return DefaultErrorProvider.ShowDefaultEditSuccessMessage(response, popupService);
			});

		if (result)
		{
			MudDialog?.Close();
		}

		// Update reports only success as a bool, so the saved document is fetched again by
		// EntryId. This happens after the dialog has already closed, and a failed update returns
		// null.
		return result ? await legalService.Send(new GetLegalDocumentCommand { EntryId = documentForm.EntryId }) : null;
	}

	/// <summary>
	/// A plugin's returned document replaces the whole form model, not just single fields.
	/// </summary>
	private void ChangedPluginData(Models.LegalDocument document)
	{
		documentForm = document;
	}
}
