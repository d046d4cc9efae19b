/*
 * Renders a two-choice picker between the Shared and Dedicated port types as a MudBlazor radio
 * group. The current choice comes in through PortType, and a user's pick goes out only through
 * PortTypeChanged, so the parent must write the new value back before the highlight moves. Each
 * option is a borderless MudPaper card wrapping a MudRadio. The card, the radio colour and the
 * label colour switch to the selected style when that option matches PortType.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.SharedUI.Components.CloudSimCard;

public class CloudSimCardPortTypeToggle : ComponentBase
{
    [Parameter] public CloudSimCardPortType PortType { get; set; }
    [Parameter] public EventCallback<CloudSimCardPortType> PortTypeChanged { get; set; }
    [Parameter] public bool Disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudRadioGroup<CloudSimCardPortType>>(0);
        builder.AddComponentParameter(1, "Value", PortType);
        // Forwards the group's selection straight to the parent's callback; no local copy of the
        // value is kept.
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<CloudSimCardPortType>(this, PortTypeChanged));
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(group =>
        {
            group.OpenElement(4, "div");
            group.AddAttribute(5, "class", "d-flex gap-2 mx-6 mb-4");

            // RenderOption restarts its sequence numbers at 0 on each call, so each call sits in
            // its own region to keep the two options' identical numbers apart when Blazor diffs.
            group.OpenRegion(6);
            RenderOption(group, CloudSimCardPortType.Shared, "cloud-sim-card__port-type-toggle--shared");
            group.CloseRegion();

            group.AddMarkupContent(7, "\n        ");

            group.OpenRegion(8);
            RenderOption(group, CloudSimCardPortType.Dedicated, "cloud-sim-card__port-type-toggle--dedicated");
            group.CloseRegion();

            group.CloseElement();
        }));
        // Disabled is set once on the group, not on each radio.
        builder.AddComponentParameter(9, "Disabled", Disabled);
        builder.CloseComponent();
    }

    private void RenderOption(RenderTreeBuilder builder, CloudSimCardPortType portType, string radioClass)
    {
        // Worked case: PortType Dedicated gives false here for Shared and true for Dedicated.
        var isSelected = PortType == portType;

        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "d-flex align-center cloud-sim-card__port-type-toggle " + (isSelected ? "selected" : string.Empty) + " mt-2 px-2 rounded-12");
        builder.AddComponentParameter(2, "Elevation", 0);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudRadio<CloudSimCardPortType>>(4);
            paper.AddComponentParameter(5, "Size", Size.Small);
            paper.AddComponentParameter(6, "Color", isSelected ? Color.Primary : Color.Default);
            paper.AddComponentParameter(7, "Value", portType);
            paper.AddComponentParameter(8, "Class", radioClass);
            paper.AddComponentParameter(9, "ChildContent", (RenderFragment)(radio =>
            {
                radio.OpenElement(10, "div");
                radio.AddAttribute(11, "class", "d-flex align-left");
                radio.OpenElement(12, "span");
                radio.AddAttribute(13, "class", "typo__500--14 " + (isSelected ? "color-primary--800" : "color-neutral--700"));
                // The visible label is the enum value's ToDescriptionString text.
                radio.AddContent(14, portType.ToDescriptionString());
                radio.CloseElement();
                radio.CloseElement();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
