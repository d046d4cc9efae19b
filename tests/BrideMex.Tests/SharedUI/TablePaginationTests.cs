/*
 * Tests the pagination bar: when it is shown, when it adds first-page and last-page buttons, the
 * page it reports to its table, and the page it shows when the table sets one.
 */
using Bunit;
using BrideMex.SharedUI.Components.Common;
using MudBlazor.Services;

namespace BrideMex.Tests.SharedUI;

public class TablePaginationTests : TestContext
{
    public TablePaginationTests()
    {
        Services.AddMudServices();
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    [Theory]
    [InlineData(1, "d-none", false)]
    [InlineData(10, "d-flex", false)]
    [InlineData(11, "d-flex", true)]
    public void ShowsTheBarFromTwoPages_AndFirstAndLastAboveTen(int pages, string display, bool firstAndLast)
    {
        var bar = RenderComponent<TablePagination>(p => p.Add(c => c.PagesCount, pages));

        Assert.Contains(display, bar.Find("div").ClassList);
        Assert.Equal(firstAndLast ? 2 : 0, bar.FindAll("button[aria-label='First page'], button[aria-label='Last page']").Count);
    }

    [Fact]
    public void AChosenPage_GoesToTheTable()
    {
        var chosen = 0;
        var bar = RenderComponent<TablePagination>(p => p.Add(c => c.PagesCount, 5).Add(c => c.SelectedPageChanged, page => chosen = page));

        bar.Find("button[aria-label='Page 3']").Click();

        Assert.Equal(3, chosen);
    }

    [Fact]
    public void APageSetByTheTable_IsTheOneShown()
    {
        var bar = RenderComponent<TablePagination>(p => p.Add(c => c.PagesCount, 5).Add(c => c.SelectedPage, 1));
        bar.Find("button[aria-label='Page 3']").Click();
        // The table confirms page 3, then sets page 1; that parameter is expected to win over the
        // earlier click, so page 1 is marked current.
        bar.SetParametersAndRender(p => p.Add(c => c.SelectedPage, 3));

        bar.SetParametersAndRender(p => p.Add(c => c.SelectedPage, 1));

        Assert.Equal("1", bar.Find("[aria-current='page']").TextContent.Trim());
    }
}
