/*
 * Shows a small text-style MudChip whose color and label both come from the KycStatus and
 * IsActivated parameters. Two parallel switch expressions keep the color and the wording in step.
 * For example, Approved with IsActivated false gives an Error-colored chip reading "Not Active". A
 * KycType outside the four listed values gives the Default color and empty text.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.SharedUI.Components.Dashboard;

public class UserCloudSimCardStatus : ComponentBase
{
    [Parameter]
    public KycType KycStatus { get; set; }

    [Parameter]
    public bool IsActivated { get; set; }

    [SuppressMessage("Roslynator", "RCS1170:Use read-only auto-implemented property", Justification = "<Pending>")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:Elements should be ordered by access", Justification = "<Pending>")]
    private Color GetStatusColorClass()
    {
        return KycStatus switch
        {
            KycType.Requested or KycType.Uploaded => Color.Warning,
            KycType.Approved or KycType.NotRequired => IsActivated ? Color.Success : Color.Error,
            _ => Color.Default,
        };
    }

    /// <summary>
    /// Uses the same case split as the color method, so any KycType added to one switch must be
    /// added to the other, or the label and color will disagree.
    /// </summary>
    private string GetStatusText()
    {
        return KycStatus switch
        {
            KycType.Requested or KycType.Uploaded => "Pending",
            KycType.Approved or KycType.NotRequired => IsActivated ? "Active" : "Not Active",
            _ => string.Empty,
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudChip<string>>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Text);
        builder.AddComponentParameter(2, "Color", GetStatusColorClass());
        builder.AddComponentParameter(3, "Class", "pa-2");
        // The chip's content is a RenderFragment that rebuilds the text on each render, so a
        // parameter change updates the label and color together.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(chip =>
        {
            chip.OpenComponent<MudText>(5);
            chip.AddComponentParameter(6, "Class", "typo__500--12 ml-1");
            chip.AddComponentParameter(7, "Inline", true);
            chip.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, GetStatusText())));
            chip.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
