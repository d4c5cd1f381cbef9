using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Views.Components.DataGrid;
using Velranex.Core.Views.Helpers.DataGrid;
using Velranex.Legal.Interfaces.Services;
using Velranex.Legal.Models;
using Velranex.Legal.Models.UI;
using Velranex.Legal.Shared.Statement.Messages;
using Velranex.Core.Extensions.Messages;
using Velranex.Legal.Models.Languages;
using Velranex.Core.Views.Components.ExtendedBase;
using Microsoft.AspNetCore.Authorization;
using Velranex.Legal.Views.Components.ConfigureServices.Authorize;

namespace Velranex.Legal.Views.Components.LegalStatement;

/// <summary>
/// Class for monitoring a list of legal statements.
/// </summary>
[Authorize(Policy = AuthorizeLegalPolicyConstants.LEGAL_STATEMENT_UI_LIST_POLICY)]
public partial class LegalStatementList : TableSettingsUiElement<LegalStatementModel
                                                               , TableSettingsModel
                                                               , LegalUiSettingsModel
                                                               , LegalLanguageModel
                                                               , GetLegalStatementListQuery
                                                               , LegalStatementListResultModel
                                                               , SaveLegalStatementCommand
                                                               , GetLegalStatementCommand
                                                               , DeleteLegalStatementCommand
                                                               , ILegalService>
{
    /// <summary>
    /// Empty content of a check box.
    /// </summary>
    private static readonly RenderFragment EmptyContent = _ => { };

    /// <summary>
    /// Value which indicates whether only the statements of the current user are listed.
    /// </summary>
    [Parameter]
    public bool OnlyOwnStatements { get; set; }

    /// <summary>
    /// Checking whether one can open created, edit or copy dialog.
    /// </summary>
    public bool AbleToOpenDialog =>
        TableSettings.SelectedRows.Count <= 1;

    /// <summary>
    /// The table columns.
    /// </summary>
    public RenderFragment DataTableColumns => builder =>
    {
        // Each column reserves four sequence numbers (the component plus three attributes), so the
        // next column starts at 4 and then 8; a smaller step would reuse numbers and upset
        // diffing.
        AddDataGridColumn(builder, 0, model => model.Name, ConvertGenericTypeToString("Name"), context => contentBuilder =>
        {
            // The cell shows the plain name; the column's model property is still what the grid
            // uses for the column.
            contentBuilder.AddContent(0, context.Name);
        });
        // The callback only writes the value back to the row model; the check box is disabled, so
        // the user cannot raise it.
        AddDataGridColumn(builder, 4, model => model.IsDefault, ConvertGenericTypeToString("Default"), context => contentBuilder =>
        {
            AddReadOnlyCheckBox(contentBuilder, 0, context.IsDefault, EventCallback.Factory.CreateInferred(this, value => context.IsDefault = value, context.IsDefault));
        });
        // Starts at 8 because the default column used sequence numbers 4 to 7.
        AddDataGridColumn(builder, 8, model => model.Obligatory, ConvertGenericTypeToString("Obligatory"), context => contentBuilder =>
        {
            AddReadOnlyCheckBox(contentBuilder, 0, context.Obligatory, EventCallback.Factory.CreateInferred(this, value => context.Obligatory = value, context.Obligatory));
        });
    };

    /// <summary>
    /// Adds a column of the data grid.
    /// </summary>
    /// <param name="builder">Render tree builder.</param>
    /// <param name="sequence">First sequence number of the column.</param>
    /// <param name="modelProperty">Property shown in the column.</param>
    /// <param name="columnTitle">Title of the column.</param>
    /// <param name="displayTemplate">Template of the cell content.</param>
    private static void AddDataGridColumn(RenderTreeBuilder builder
                                        , int sequence
                                        , Expression<Func<LegalStatementModel, object>> modelProperty
                                        , string columnTitle
                                        , RenderFragment<LegalStatementModel> displayTemplate)
    {
        // Sequence numbers run from the given start to start plus three and must stay fixed
        // between renders.
        builder.OpenComponent<DataGridColumn<LegalStatementModel>>(sequence);
        builder.AddAttribute(sequence + 1, "ModelProperty", modelProperty);
        builder.AddAttribute(sequence + 2, "ColumnTitle", columnTitle);
        builder.AddAttribute(sequence + 3, "DisplayTemplate", displayTemplate);
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a disabled check box.
    /// </summary>
    /// <param name="builder">Render tree builder.</param>
    /// <param name="sequence">First sequence number of the check box.</param>
    /// <param name="value">Checked value.</param>
    /// <param name="valueChanged">Callback for a changed value.</param>
    private static void AddReadOnlyCheckBox<T>(RenderTreeBuilder builder, int sequence, T value, EventCallback<T> valueChanged)
    {
        // This block spans eight sequence numbers, from the given start to start plus seven;
        // callers must leave that range free.
        builder.OpenComponent<MudCheckBox<T>>(sequence);
        builder.AddAttribute(sequence + 1, "Value", value);
        builder.AddAttribute(sequence + 2, "ValueChanged", valueChanged);
        builder.AddAttribute(sequence + 3, "Dense", true);
        builder.AddAttribute(sequence + 4, "Color", Color.Success);
        builder.AddAttribute(sequence + 5, "Disabled", true);
        // A null unchecked colour leaves the unchecked box in the library's default colour instead
        // of a fixed one.
        builder.AddAttribute(sequence + 6, "UncheckedColor", default(Color?));
        // An empty child fragment is passed so the check box renders without a label.
        builder.AddAttribute(sequence + 7, "ChildContent", EmptyContent);
        builder.CloseComponent();
    }
}
