/*
 * Routable page at /legalstatements for signed-in users, shown inside the authorized layout. It
 * takes its UI settings from the LegalStatements entry of the legal settings model. It renders the
 * statement list, or redirects to the index page when the base class says not to render here.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Velranex.Core.Models.UI;
using Velranex.Core.Views.Components.Base;
using Velranex.Core.Views.Layouts;
using Velranex.Legal.Models.UI;
using Velranex.Legal.Views.Components.LegalStatement;

namespace Velranex.Legal.Views.Pages;

/// <summary>
/// Page with the list of legal statements.
/// </summary>
[Route("/legalstatements")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class LegalStatements : UiElement
{
    /// <summary>
    /// Navigation manager.
    /// </summary>
    [Inject]
    private NavigationManager navigationManager { get; set; }

    /// <summary>
    /// Selector of the UI settings of the page.
    /// </summary>
    public override Func<IReadOnlyDictionary<string, UiSettingsModel>, object> UiSettingsSelector =>
        CreateUiSettingsSelector<LegalUiSettingsModel>(x => x?.LegalStatements);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (RenderInCurrentScope)
        {
            // OnlyOwnStatements is not passed, so it stays false and the list is not limited to
            // the current user's own statements. The accepted-legals page passes true instead.
            builder.OpenComponent<LegalStatementList>(0);
            builder.CloseComponent();
            return;
        }

        // Nothing is rendered in this case, and the relative navigation sends the user to the
        // index page.
        navigationManager.NavigateTo("./index");
    }
}
