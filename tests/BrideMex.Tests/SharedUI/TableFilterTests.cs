/*
 * Tests the checkbox and enum table filters, whose option lists open inside a shared
 * MudPopoverProvider. Checkbox renders a filter over values A to D with texts "A!" to "D!". Its
 * callbacks record the last reported list in _reported and count reloads in _reloads. Tick and
 * Press work on the popover provider, because the open list renders there and not inside the
 * filter. Tests open the filter with its button, tick options, then press OK or Cancel and check
 * what was reported.
 */
using Bunit;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.SharedUI.Components.Common.TableFilters;
using MudBlazor;
using MudBlazor.Services;

namespace BrideMex.Tests.SharedUI;

public class TableFilterTests : TestContext
{
    private readonly IRenderedComponent<MudPopoverProvider> _popovers;
    /// <summary>
    /// This stays null until the filter reports something, so a null value shows that nothing was
    /// reported.
    /// </summary>
    private List<string>? _reported;
    private int _reloads;

    public TableFilterTests()
    {
        Services.AddMudServices();
        JSInterop.Mode = JSRuntimeMode.Loose;
        _popovers = RenderComponent<MudPopoverProvider>();
    }

    private IRenderedComponent<CheckboxTableFilter> Checkbox(bool multipleSelect = true, params string[] selected) =>
        RenderComponent<CheckboxTableFilter>(p => p
            .Add(c => c.Title, "Status")
            .Add(c => c.Items, new[] { "A", "B", "C", "D" }.Select(v => new CheckboxTableFilterModel { Value = v, Text = v + "!" }).ToList())
            .Add(c => c.SelectedValues, selected.ToList())
            .Add(c => c.MultipleSelect, multipleSelect)
            .Add(c => c.SelectedValuesChanged, values => _reported = values)
            .Add(c => c.ReloadTable, () => _reloads++));

    /// <summary>
    /// Each index is a checkbox's position in the open list, so 0 means "A" and 2 means "C".
    /// </summary>
    private void Tick(params int[] rows)
    {
        foreach (var row in rows) _popovers.FindAll("input.mud-checkbox-input")[row].Change(true);
    }

    private void Press(string button) => _popovers.Find($".table-filter__{button}-btn").Click();

    [Theory]
    [InlineData(false, "B")]
    [InlineData(true, "A,C,D")]
    public void Ok_ReportsTheTickedValues_OrUnderIsNotTheOthers(bool isNot, string reported)
    {
        var filter = Checkbox();
        filter.Find("button").Click();
        Tick(1);
        if (isNot)
        {
            _popovers.Find(".table-filter__condition button").Click();
            // The last item in the condition list is taken to be "is not".
            _popovers.FindAll(".mud-list-item").Last().Click();
        }

        Press("ok");

        Assert.Equal((reported, 1), (string.Join(",", _reported!), _reloads));
        Assert.DoesNotContain("mud-popover-open", _popovers.Markup);
    }

    [Fact]
    public void IsNot_AnOkWithoutChangesKeepsTheFilter()
    {
        var filter = Checkbox();
        filter.Find("button").Click();
        Tick(1);
        _popovers.Find(".table-filter__condition button").Click();
        _popovers.FindAll(".mud-list-item").Last().Click();
        Press("ok");
        // The reported values are fed back in as the selection, as a table would do, before the
        // filter is opened again.
        filter.SetParametersAndRender(p => p.Add(c => c.SelectedValues, _reported));

        filter.Find("button").Click();
        Press("ok");

        // OK without changes is expected to keep A, C and D, not to invert them a second time.
        Assert.Equal(["A", "C", "D"], _reported);
    }

    [Fact]
    public void SingleSelect_KeepsOnlyTheLastTick()
    {
        Checkbox(multipleSelect: false).Find("button").Click();
        // Ticking A and then C in single-select mode is expected to keep only C.
        Tick(0, 2);

        Press("ok");

        Assert.Equal(["C"], _reported);
    }

    [Fact]
    public void Cancel_DropsTheTicks()
    {
        var filter = Checkbox(true, "A");
        filter.Find("button").Click();
        Tick(1);

        Press("cancel");
        filter.Find("button").Click();

        Assert.Null(_reported);
        // After Cancel and reopening, only the preselected A is ticked; B's tick was dropped, and
        // nothing was reported.
        Assert.Equal(["true", "false", "false", "false"], _popovers.FindAll("input.mud-checkbox-input").Select(i => i.GetAttribute("aria-checked")));
    }

    [Fact]
    public void TheCloseIcon_ClearsTheChosenValues()
    {
        var filter = Checkbox(true, "D", "B");
        // D and B are given in that order but shown as "B!,D!", so the label follows list order,
        // not the order of the selection.
        Assert.Equal("Status: B!,D!", string.Concat(filter.FindAll("button p").Select(p => p.TextContent)));

        filter.Find(".table-filter__small-close-clear-icon").Click();

        Assert.Equal((0, 1), (_reported!.Count, _reloads));
    }

    [Fact]
    public void EnumFilter_OffersEveryMemberAndReportsTheTickedOnes()
    {
        List<SmsSupportType>? reported = null;
        var filter = RenderComponent<EnumTableFilter<SmsSupportType>>(p => p
            .Add(c => c.SelectedValuesChanged, values => reported = values)
            .Add(c => c.ReloadTable, () => _reloads++));
        filter.Find("button").Click();
        // Each SmsSupportType member is offered, shown as "any" and "yes", so index 1 ticks Yes.
        Assert.Equal(["any", "yes"], _popovers.FindAll(".table-filter__popover-item").Select(i => i.TextContent.Trim()));

        Tick(1);
        Press("ok");

        Assert.Equal([SmsSupportType.Yes], reported);
        Assert.Equal(1, _reloads);
    }
}
