/*
 * Shows a modal dialog with a versioned legal text and a list of statements for the user to tick,
 * and hands back the ticked indexes when the user accepts. BuildRenderTree fills the dialog's
 * title, content and action slots. BuildDialogContent and BuildContainerContent draw the metadata,
 * the text, the checkboxes and the modification notes, and BuildDialogActions chooses between one
 * close button and cancel plus accept buttons based on IsReadOnly. OnInitialized replays the given
 * AcceptedStatementIndexes through CheckedChanged, so the checkbox array, the ticked index list
 * and the required list start out in step. Every later tick goes through CheckedChanged, which
 * updates that shared state and decides whether accepting is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Views.Components.General;
using Velranex.Core.Views.Helpers;
using Velranex.Core.Views.ViewLogic;
using Velranex.Legal.Models;
using Velranex.Legal.Models.Languages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Velranex.Legal.Views.Components.LegalStatement
{
    public class LegalStatementDialog : ComponentBase
    {
        [Inject]
        private PopupService popupService { get; set; }
        [Inject]
        private ILocalizationService localization { get; set; }
        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }
        [Parameter, EditorRequired]
        public LocalizedString Title { get; set; }
        [Parameter, EditorRequired]
        public LocalizedString Description { get; set; }
        [Parameter, EditorRequired]
        public LegalContent Content { get; set; }
        [Parameter, EditorRequired]
        public DateTime CreatedAt { get; set; }
        [Parameter]
        public DateTime? AcceptedAt { get; set; }
        /// <summary>
        /// Each entry is used directly as an array index in OnInitialized, so every value must lie
        /// between 0 and the statement count minus one, or initialization throws
        /// IndexOutOfRangeException.
        /// </summary>
        [Parameter]
        public List<int>? AcceptedStatementIndexes { get; set; }
        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Ticked indexes, the given ones first and then in tick order. This list is returned on
        /// accept.
        /// </summary>
        private List<int> acceptedIndexes = new();
        /// <summary>
        /// Required statements that are ticked. Its count drives IsAcceptable.
        /// </summary>
        private List<AcceptableStatement> requiredAcceptableStatements = new();
        /// <summary>
        /// One flag per statement, in the same order as Content.AcceptableStatements. It is
        /// allocated in OnInitialized, which Blazor runs before the first render, so the checkbox
        /// loop can index it.
        /// </summary>
        private bool[] statementCheckboxValues;
        /// <summary>
        /// Handed to PageLoad. OnInitialized is synchronous and clears it at its end, so the first
        /// render already receives false.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// Always holds the negation of IsAcceptable(). It is recomputed at the end of
        /// OnInitialized and after every CheckedChanged call.
        /// </summary>
        private bool disabledAcceptButton = false;

        /// <summary>
        /// Sequence numbers are literal constants so Blazor's diff can match each frame to the same
        /// frame on every render. Nested fragments keep their own numbering, which is why numbers
        /// restart inside each builder method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "Gutters", false);
            // The header text is looked up again on every render, so it follows the current
            // language of the localization service.
            builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<ContentHeader>(3);
                title.AddAttribute(4, "HeaderText", localization.GetString(Title));
                title.CloseComponent();
            }));
            // The method groups are cast to RenderFragment, so the dialog calls these builders
            // each time it renders the matching slot.
            builder.AddAttribute(5, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(6, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws, in order, the description row, the version and date row, the loading indicator,
        /// and a scroll container that holds the text and the statements.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder content)
        {
            content.OpenComponent<MudStack>(0);
            content.AddAttribute(1, "Class", "ma-2");
            content.AddAttribute(2, "Justify", Justify.Center);
            content.AddAttribute(3, "Spacing", 2);
            content.AddAttribute(4, "Row", true);
            content.AddAttribute(5, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(6);
                stack.AddAttribute(7, "Color", Color.Primary);
                stack.AddAttribute(8, "Typo", Typo.h5);
                stack.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(10, localization.GetString(Description));
                }));
                stack.CloseComponent();
            }));
            content.CloseComponent();

            content.OpenComponent<MudStack>(11);
            content.AddAttribute(12, "Class", "ma-2");
            content.AddAttribute(13, "Spacing", 2);
            content.AddAttribute(14, "Row", true);
            content.AddAttribute(15, "Justify", Justify.Center);
            content.AddAttribute(16, "ChildContent", (RenderFragment)(stack =>
            {
                stack.OpenComponent<MudText>(17);
                stack.AddAttribute(18, "Typo", Typo.button);
                stack.AddAttribute(19, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenElement(20, "b");
                    text.AddContent(21, localization.GetString<LegalLanguageModel>(x => x.Components.Content.Version));
                    text.AddMarkupContent(22, ":");
                    text.CloseElement();
                    text.AddMarkupContent(23, " ");
                    text.AddContent(24, Content.Version);
                }));
                stack.CloseComponent();

                stack.OpenComponent<MudText>(25);
                stack.AddAttribute(26, "Typo", Typo.button);
                stack.AddAttribute(27, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenElement(28, "b");
                    text.AddContent(29, localization.GetString<LegalLanguageModel>(x => x.Pages.Legal.CreatedAt));
                    text.AddMarkupContent(30, ":");
                    text.CloseElement();
                    text.AddMarkupContent(31, " ");
                    // AddContent renders the DateTime through its default string conversion, so
                    // the shown format follows the current culture.
                    text.AddContent(32, CreatedAt);
                }));
                stack.CloseComponent();

                // The accepted date is shown only for statements that were accepted before. A null
                // AcceptedAt leaves the row with just the version and the creation date.
                if (AcceptedAt.HasValue)
                {
                    stack.OpenComponent<MudText>(33);
                    stack.AddAttribute(34, "Typo", Typo.button);
                    stack.AddAttribute(35, "ChildContent", (RenderFragment)(text =>
                    {
                        text.OpenElement(36, "b");
                        text.AddContent(37, localization.GetString<LegalLanguageModel>(x => x.Pages.Legal.AcceptedAt));
                        text.AddMarkupContent(38, ":");
                        text.CloseElement();
                        text.AddMarkupContent(39, " ");
                        text.AddContent(40, AcceptedAt);
                    }));
                    stack.CloseComponent();
                }
            }));
            content.CloseComponent();

            content.OpenComponent<PageLoad>(41);
            content.AddAttribute(42, "IsLoading", isLoading);
            content.CloseComponent();

            // A maximum height of 60% of the viewport, with a vertical scrollbar, keeps a long
            // text scrolling inside this container instead of making the dialog grow.
            content.OpenComponent<MudContainer>(43);
            content.AddAttribute(44, "Style", "max-height: 60vh; overflow-y: scroll");
            content.AddAttribute(45, "ChildContent", (RenderFragment)BuildContainerContent);
            content.CloseComponent();
        }

        private void BuildContainerContent(RenderTreeBuilder container)
        {
            container.OpenComponent<MudElement>(0);
            container.AddAttribute(1, "ChildContent", (RenderFragment)(element =>
            {
                // When Content.Text is null the element is rendered empty instead of asking
                // localization for a null key.
                if (Content.Text is not null)
                {
                    // Casting the localized string to MarkupString makes Blazor insert it as HTML
                    // rather than as escaped text. The Sanitize extension is applied to it before
                    // it is added.
                    element.AddContent(2, ((MarkupString)localization.GetString(Content.Text)).Sanitize());
                }
            }));
            container.CloseComponent();

            container.OpenComponent<MudText>(3);
            container.AddAttribute(4, "Class", "mt-5");
            container.AddAttribute(5, "Typo", Typo.subtitle2);
            container.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(7, localization.GetString<LegalLanguageModel>(x => x.Pages.Legal.Statements));
            }));
            container.CloseComponent();

            container.OpenComponent<MudDivider>(8);
            container.AddAttribute(9, "DividerType", DividerType.FullWidth);
            container.CloseComponent();

            container.OpenComponent<MudStack>(10);
            container.AddAttribute(11, "ChildContent", (RenderFragment)(stack =>
            {
                for (var i = 0; i < Content.AcceptableStatements.Count; i++)
                {
                    // The loop variable is copied because every lambda below runs after the loop
                    // has finished. Without the copy, every callback would see the final value of
                    // i.
                    var index = i;
                    var statement = Content.AcceptableStatements[index];

                    // Every checkbox reuses sequence numbers 12 to 25, since they come from one
                    // place in the source. Blazor treats them as repeated siblings of the same
                    // frame.
                    stack.OpenComponent<MudCheckBox<bool>>(12);
                    stack.AddAttribute(13, "Value", statementCheckboxValues[index]);
                    // The EventCallback is created with this component as receiver, so after
                    // CheckedChanged runs the component re-renders. That refreshes the colours and
                    // the accept button's disabled state.
                    stack.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => CheckedChanged(index, value, statement)));
                    stack.AddAttribute(15, "LabelPosition", LabelPosition.End);
                    // The same colour goes to the box, its unchecked state and its label. A
                    // required statement therefore shows entirely red until ticked and green
                    // afterwards.
                    stack.AddAttribute(16, "Color", GetCheckBoxColor(statement, statementCheckboxValues[index]));
                    // In read-only mode the boxes still show their ticks, but user clicks do not
                    // change them, so CheckedChanged is reached only through OnInitialized.
                    stack.AddAttribute(17, "ReadOnly", IsReadOnly);
                    stack.AddAttribute(18, "UncheckedColor", GetCheckBoxColor(statement, statementCheckboxValues[index]));
                    stack.AddAttribute(19, "ChildContent", (RenderFragment)(label =>
                    {
                        label.OpenComponent<MudText>(20);
                        label.AddAttribute(21, "Color", GetCheckBoxColor(statement, statementCheckboxValues[index]));
                        label.AddAttribute(22, "Typo", Typo.button);
                        label.AddAttribute(23, "Align", Align.Justify);
                        label.AddAttribute(24, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(25, localization.GetString(statement.Text));
                        }));
                        label.CloseComponent();
                    }));
                    stack.CloseComponent();
                }
            }));
            container.CloseComponent();

            container.OpenComponent<MudDivider>(26);
            container.AddAttribute(27, "DividerType", DividerType.FullWidth);
            container.CloseComponent();

            // The modifications panel appears only from version 2 upward. Version 1 has no earlier
            // text to compare against, so it renders nothing here.
            if (Content.Version > 1)
            {
                container.OpenComponent<MudExpansionPanels>(28);
                container.AddAttribute(29, "Class", "my-3");
                container.AddAttribute(30, "ChildContent", (RenderFragment)(panels =>
                {
                    panels.OpenComponent<MudExpansionPanel>(31);
                    panels.AddAttribute(32, "Text", localization.GetString<LegalLanguageModel>(x => x.Components.Content.Modifications));
                    panels.AddAttribute(33, "ChildContent", (RenderFragment)(panel =>
                    {
                        panel.OpenComponent<MudGrid>(34);
                        panel.AddAttribute(35, "Class", "pa-3");
                        panel.AddAttribute(36, "ChildContent", (RenderFragment)(grid =>
                        {
                            grid.AddContent(37, localization.GetString(Content.Modifications));
                        }));
                        panel.CloseComponent();
                    }));
                    panels.CloseComponent();
                }));
                container.CloseComponent();
            }
        }

        /// <summary>
        /// Read-only mode gets a single close button, and editable mode gets cancel and accept
        /// buttons. Both cancel-style buttons call Cancel, which checks IsReadOnly again to decide
        /// whether to ask for confirmation.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder actions)
        {
            if (IsReadOnly)
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddAttribute(1, "DropShadow", false);
                actions.AddAttribute(2, "Color", Color.Error);
                actions.AddAttribute(3, "Variant", Variant.Filled);
                actions.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(6, localization.GetString<CoreLanguageModel>(x => x.General.Close));
                }));
                actions.CloseComponent();
            }
            else
            {
                actions.OpenComponent<MudButton>(7);
                actions.AddAttribute(8, "DropShadow", false);
                actions.AddAttribute(9, "Color", Color.Error);
                actions.AddAttribute(10, "Variant", Variant.Filled);
                actions.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(12, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(13, localization.GetString<LegalLanguageModel>(x => x.Pages.Legal.CancelButton));
                }));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(14);
                actions.AddAttribute(15, "DropShadow", false);
                actions.AddAttribute(16, "Variant", Variant.Filled);
                actions.AddAttribute(17, "Color", Color.Info);
                // The button's enabled state only follows disabledAcceptButton. Accept still
                // checks IsAcceptable itself before closing.
                actions.AddAttribute(18, "Disabled", disabledAcceptButton);
                actions.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Accept));
                actions.AddAttribute(20, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(21, localization.GetString<LegalLanguageModel>(x => x.Pages.Legal.AcceptButton));
                }));
                actions.CloseComponent();
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            var options = new DialogOptions
            {
                Position = DialogPosition.Center,
                BackdropClick = false,
                CloseOnEscapeKey = false,
                MaxWidth = MaxWidth.ExtraExtraLarge
            };

            // Turning off backdrop clicks and the Escape key means the dialog closes only through
            // Accept or Cancel. When no dialog instance is cascaded, MudDialog is null and this
            // call is skipped.
            MudDialog?.SetOptions(options);

            statementCheckboxValues = new bool[Content.AcceptableStatements.Count];

            if (AcceptedStatementIndexes is not null)
            {
                for (var i = 0; i < AcceptedStatementIndexes.Count; i++)
                {
                    statementCheckboxValues[AcceptedStatementIndexes[i]] = true;
                }
            }

            // The array starts out all false, so the replay below is what sets each flag and fills
            // acceptedIndexes and requiredAcceptableStatements together.
            statementCheckboxValues = new bool[Content.AcceptableStatements.Count];

            if (AcceptedStatementIndexes is not null)
            {
                for (var i = 0; i < AcceptedStatementIndexes.Count; i++)
                {
                    // Example: for given indexes [2, 0], the first call ticks statement 2 and the
                    // second ticks statement 0, so acceptedIndexes ends up as [2, 0], in the given
                    // order.
                    CheckedChanged(AcceptedStatementIndexes[i], true, Content.AcceptableStatements[AcceptedStatementIndexes[i]]);
                }
            }

            // This has to run after the replay, so that a statement already accepted with all
            // required boxes ticked opens with the accept button enabled.
            disabledAcceptButton = !IsAcceptable();

            isLoading = false;
        }

        /// <summary>
        /// The result carries the acceptedIndexes list itself, in tick order and not sorted.
        /// </summary>
        private void Accept()
        {
            if (IsAcceptable())
            {
                MudDialog?.Close(DialogResult.Ok(acceptedIndexes));
            }
        }

        /// <summary>
        /// In editable mode the user must confirm through the popup service before the dialog
        /// closes. Any popup result other than Confirm keeps the dialog open with its ticks
        /// unchanged.
        /// </summary>
        private async Task Cancel()
        {
            if (!IsReadOnly)
            {
                var result =
                    await popupService.ShowMessageDialog<CoreLanguageModel>(DialogType.Confirm,
                        x => x.Popups.ConfirmMessage);

                if (result == PopupDialogResult.Confirm)
                {
                    MudDialog?.Close(DialogResult.Cancel());
                }
            }
            else
            {
                MudDialog?.Close(DialogResult.Cancel());
            }
        }

        /// <summary>
        /// This is the single place where a tick changes state. It sets the checkbox flag, adds the
        /// statement to or removes it from both lists, and recomputes whether the accept button is
        /// disabled.
        /// </summary>
        private void CheckedChanged(int index, bool accepted, AcceptableStatement acceptableStatement)
        {
            statementCheckboxValues[index] = accepted;

            if (accepted)
            {
                if (acceptableStatement.Required)
                {
                    // Only required statements are tracked here. Optional ones affect
                    // acceptedIndexes but never acceptance.
                    requiredAcceptableStatements.Add(acceptableStatement);
                }

                acceptedIndexes.Add(index);
            }
            else
            {
                if (acceptableStatement.Required)
                {
                    // List.Remove drops only the first element equal to the argument, so each
                    // untick undoes exactly one earlier add.
                    requiredAcceptableStatements.Remove(acceptableStatement);
                }

                // Removing the index by value keeps the order of the remaining ticks. For example,
                // [2, 0, 3] with 0 unticked becomes [2, 3].
                acceptedIndexes.Remove(index);
            }

            disabledAcceptButton = !IsAcceptable();
        }

        /// <summary>
        /// Acceptance compares counts rather than identities. Example: with three statements of
        /// which two are required, ticking both required ones gives 2 == 2, which is true, while
        /// ticking one required and the optional one gives 1 against 2, which is false. Optional
        /// statements never count, because the list holds only required ones.
        /// </summary>
        private bool IsAcceptable()
        {
            return Content.AcceptableStatements.Count(x=>x.Required) == requiredAcceptableStatements.Count(x=>x.Required);
        }

        /// <summary>
        /// Required and unticked gives Error, required and ticked gives Success, and optional
        /// statements always get Default whatever their state.
        /// </summary>
        private Color GetCheckBoxColor(AcceptableStatement statement, bool accepted)
        {
            if (statement.Required)
            {
                return !accepted ? Color.Error : Color.Success;
            }

            return Color.Default;
        }
    }
}
