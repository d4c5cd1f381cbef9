using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Submittion.Interfaces;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Helpers.DataGrid;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Models.UI;
using Velranex.Legal.Shared.Document.Messages;
using Velranex.Core.Extensions.Messages;
using Velranex.Reporting.Shared.Enumerations;
using Velranex.Legal.Models.Languages;
using Velranex.Core.Views.Components.ExtendedBase;
using Microsoft.AspNetCore.Authorization;
using System.Security.Claims;
using Velranex.Authentication;
using Velranex.Legal.Interfaces;
using Velranex.Legal.Interfaces.Enums;
using Velranex.Legal.Views.Components.ConfigureServices.Authorize;

namespace Velranex.Legal.Views.Components.LegalDocument;

/// <summary>
/// Class for monitoring a list of legal documents.
/// </summary>
[Authorize(Policy = AuthorizeLegalPolicyConstants.LEGAL_DOCUMENT_UI_LIST_POLICY)]
public partial class LegalDocumentList : TableSettingsUiElement<LegalDocumentModel
                                                              , TableSettingsModel
                                                              , LegalUiSettingsModel
                                                              , LegalLanguageModel
                                                              , GetLegalDocumentListQuery
                                                              , LegalDocumentListResultModel
                                                              , SaveLegalDocumentCommand
                                                              , GetLegalDocumentCommand
                                                              , DeleteLegalDocumentCommand
                                                              , ILegalService>
{
    /// <summary>
    /// Document group type.
    /// </summary>
    [Parameter]
    public BaseLegalDocumentGroupType DocumentGroupType { get; set; }

    /// <summary>
    /// Value which indicates whether the document group type is set
    /// or not (the used one in the component on initialize is the default one cached).
    /// </summary>
    [Parameter]
    public bool SetDocumentGroupType { get; set; } = true;

    /// <summary>
    /// Property which indicates whether to filter by the document group type.
    /// </summary>
    public bool FilterByDocumentGroupType => SetDocumentGroupType && InternalParameters.Search is not null;

    /// <summary>
    /// Authority token.
    /// </summary>
    public AuthorityToken AuthorityToken { get; set; }

    /// <summary>
    /// Document state matching the document group type.
    /// </summary>
    public DocumentStateType DocumentState => DocumentGroupType == BaseLegalDocumentGroupType.Archived ? DocumentStateType.Archived : DocumentStateType.Current;

    /// <summary>
    /// The table columns.
    /// </summary>
    public RenderFragment DataTableColumns => builder =>
    {
        // The columns are built inside a fragment so they can be placed under the cascading value
        // added below.
        RenderFragment columns = columnsBuilder =>
        {
            AddDataGridColumn(columnsBuilder, 0, model => model.Version, ConvertGenericTypeToString("Version"), context => contentBuilder =>
            {
                contentBuilder.AddContent(0, context.Version);
            });
            // Sequence numbers step by four per column because each one takes the component plus
            // up to three attributes.
            AddDataGridColumn(columnsBuilder, 4, model => model.DocumentState, ConvertGenericTypeToString("Document state"), context => contentBuilder =>
            {
                RenderFragment chipContent = chipBuilder =>
                {
                    // The empty span is a small round dot whose colour comes from the chip's
                    // colour.
                    chipBuilder.AddMarkupContent(0, "<span style=\"height: 10px; width: 10px; border-radius: 100%; display: inline-block; background-color: currentColor;\"></span> ");
                    chipBuilder.AddContent(1, ConvertGenericTypeToString(context.DocumentState));
                };

                contentBuilder.OpenComponent<MudChip<DocumentStateType>>(0);
                contentBuilder.AddAttribute(1, "Value", context.DocumentState);
                // The chip colour follows the document state.
                contentBuilder.AddAttribute(2, "Color", GetColorForDocumentState(context.DocumentState));
                contentBuilder.AddAttribute(3, "Variant", Variant.Outlined);
                contentBuilder.AddAttribute(4, "ChildContent", chipContent);
                contentBuilder.CloseComponent();
            });
            AddDataGridColumn(columnsBuilder, 8, model => model.CreatedByNavigation, ConvertGenericTypeToString("Author"), context => contentBuilder =>
            {
                // The author may be missing, in which case the cell stays empty.
                contentBuilder.AddContent(0, context.CreatedByNavigation?.Name);
            });
            // No template is passed here, so the grid's own display for the name is used.
            AddDataGridColumn(columnsBuilder, 12, model => model.Name, ConvertGenericTypeToString("Name"), null);
        };

        // Passes the document group type down to every column as a cascading value.
        builder.OpenComponent<CascadingValue<BaseLegalDocumentGroupType>>(0);
        builder.AddAttribute(1, "Value", DocumentGroupType);
        builder.AddAttribute(2, "ChildContent", columns);
        builder.CloseComponent();
    };

    /// <summary>
    /// Colour of the chip of a document state.
    /// </summary>
    /// <param name="state">Document state.</param>
    private static Color GetColorForDocumentState(DocumentStateType state) =>
        state == DocumentStateType.Current ? Color.Success : Color.Default;

    /// <summary>
    /// Adds a column of the data grid.
    /// </summary>
    /// <param name="builder">Render tree builder.</param>
    /// <param name="sequence">First sequence number of the column.</param>
    /// <param name="modelProperty">Property shown in the column.</param>
    /// <param name="columnTitle">Title of the column.</param>
    /// <param name="displayTemplate">Template of the cell content, if any.</param>
    private static void AddDataGridColumn(RenderTreeBuilder builder
                                        , int sequence
                                        , Expression<Func<LegalDocumentModel, object>> modelProperty
                                        , string columnTitle
                                        , RenderFragment<LegalDocumentModel> displayTemplate)
    {
        builder.OpenComponent<DataGridColumn<LegalDocumentModel>>(sequence);
        builder.AddAttribute(sequence + 1, "ModelProperty", modelProperty);
        builder.AddAttribute(sequence + 2, "ColumnTitle", columnTitle);

        // Without a template the attribute is left off completely, so the column keeps its default
        // display rather than receiving null.
        if (displayTemplate is not null)
        {
            builder.AddAttribute(sequence + 3, "DisplayTemplate", displayTemplate);
        }

        builder.CloseComponent();
    }
}
