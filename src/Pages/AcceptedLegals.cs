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
/// Page with the legal statements accepted by the current user.
/// </summary>
[Route("/acceptedlegals")]
[Authorize]
[Layout(typeof(AuthorizedLayout))]
public class AcceptedLegals : UiElement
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
        CreateUiSettingsSelector<LegalUiSettingsModel>(x => x?.AcceptedLegals);

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Renders the list limited to the user's own statements only when allowed in the current
        // scope; otherwise it goes back to the index page.
        if (RenderInCurrentScope)
        {
            builder.OpenComponent<LegalStatementList>(0);
            // The same list component as the statements page, restricted to the current user's
            // statements.
            builder.AddAttribute(1, "OnlyOwnStatements", true);
            builder.CloseComponent();
            return;
        }

        navigationManager.NavigateTo("./index");
    }
}
