using Bunit;
using Velranex.Core.Views.Components.Language;
using Xunit;
using Xunit.Abstractions;

namespace Velranex.Legal.Tests;

public class DebugTests(ITestOutputHelper output)
{
    [Fact]
    public async Task Lang()
    {
        await using var ctx = TestContext.Create();
        var popover = ctx.Render<MudBlazor.MudPopoverProvider>();
        HashSet<LanguageData>? got = null;
        var cut = ctx.Render<LanguageSelector>(p => p.Add(x => x.MultiSelection, true).Add(x => x.SelectedLanguagesChanged, (HashSet<LanguageData> v) => got = v)
            .Add(x => x.SelectedLanguages, new HashSet<LanguageData> { new() { CultureInfo = new("en") } }));
        cut.Find("div.mud-input-control").Click();
        output.WriteLine(popover.Markup.Length.ToString());
        foreach (var item in popover.FindComponents<MudBlazor.MudSelectItem<string>>()) output.WriteLine(item.Markup);
        popover.FindComponents<MudBlazor.MudSelectItem<string>>()[1].Find("div").Click();
        output.WriteLine("got: " + (got is null ? "null" : string.Join(",", got.Select(x => x.CultureInfo.Name))));
    }
}
