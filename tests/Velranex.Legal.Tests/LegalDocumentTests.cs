using Bunit;
using Velranex.Legal.Views.Components.LegalDocument;
using Xunit;

namespace Velranex.Legal.Tests;

public class LegalDocumentTests
{
    [Fact]
    public async Task NewOpensTheDocumentDialog()
    {
        await using var ctx = TestContext.Create();
        var dialogs = ctx.RenderDialogProvider();
        var list = ctx.Render<LegalDocumentList>();
        _ = list.FindAll("button").First(x => x.TextContent.Trim() == "New").ClickAsync(new());
        dialogs.WaitForAssertion(() => Assert.Contains("Legal document", dialogs.Markup));
    }
}
