/*
 * Shows a direct number's status as a text-variant MudChip: the chip color comes from
 * GetStatusColorClass and the label from Status.ToDescriptionString(), with the whole tree built
 * by hand.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.SharedUI.Components.Dashboard;

public class DirectNumberStatus : ComponentBase
{
    [Parameter]
    public DirectNumberStatusType Status { get; set; }

    /// <summary>
    /// Active maps to Success and Porting maps to Error. Inactive, and any value outside these
    /// cases, fall back to Default.
    /// </summary>
    private Color GetStatusColorClass(DirectNumberStatusType status)
    {
        return status switch
        {
            DirectNumberStatusType.Inactive => Color.Default,
            DirectNumberStatusType.Active => Color.Success,
            DirectNumberStatusType.Porting => Color.Error,
            _ => Color.Default
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        // the nested fragments carry the count on from 5.
        builder.OpenComponent<MudChip<string>>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Text);
        builder.AddComponentParameter(2, "Color", GetStatusColorClass(Status));
        builder.AddComponentParameter(3, "Class", "pa-2");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(chip =>
        {
            chip.OpenComponent<MudText>(5);
            chip.AddComponentParameter(6, "Class", "typo__500--12 ml-1");
            chip.AddComponentParameter(7, "Inline", true);
            chip.AddAttribute(8, "ChildContent", (RenderFragment)(text =>
                text.AddContent(9, Status.ToDescriptionString())));
            chip.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
