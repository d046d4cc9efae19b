/*
 * Renders a call rate's price per minute, area and carrier as three label-and-value rows in a
 * MudBlazor grid, building the render tree by hand. BuildRenderTree opens a MudGrid whose child
 * content calls RenderRow once per row, passing each row its own outer sequence number. RenderRow
 * wraps each row in a region so that its inner sequence numbers can restart at zero without
 * clashing with the grid's.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.SharedUI.Components.Dialpad;

public class DialpadCallRate : ComponentBase
{
    /// <summary>
    /// Lays out each row as a flex line with the label pushed to the left edge and the value to the
    /// right, with no padding.
    /// </summary>
    private const string RowClass = "d-flex justify-space-between pa-0";
    private const string LabelClass = "color-neutral--600 typo__400--14";
    private const string ValueClass = "color-neutral--900 typo__400--14";

    [Parameter]
    public CallRateModel CallRateModel { get; set; } = default!;
    [Parameter]
    public string UserCurrency { get; set; } = default!;

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Class", "dialpad__call-rate");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(grid =>
        {
            // CallRateModel must be set before rendering, since it is read here without a null
            // check.
            RenderRow(grid, 3, DialpadResource.RatePerMinute,
                CurrencyUtil.ToFormattedString(CallRateModel.Rate, UserCurrency, BaseInfo.UserCulture, true));
            grid.AddMarkupContent(4, "\n    ");
            RenderRow(grid, 5, DialpadResource.Area, CallRateModel.Area);
            grid.AddMarkupContent(6, "\n    ");
            RenderRow(grid, 7, DialpadResource.Carrier, CallRateModel.Carrier);
        }));
        builder.CloseComponent();
    }

    private static void RenderRow(RenderTreeBuilder builder, int sequence, string label, object? value)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        // Twelve columns is the full grid width, so each row sits alone on its own line.
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", RowClass);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(0);
            item.AddComponentParameter(1, "Class", LabelClass);
            item.AddComponentParameter(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
            item.CloseComponent();
            item.AddMarkupContent(3, "\n        ");
            item.OpenComponent<MudText>(4);
            item.AddComponentParameter(5, "Class", ValueClass);
            item.AddComponentParameter(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, value)));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
