/*
 * Renders loading placeholders for an SMS list item, with Repeat copies stacked vertically. Each
 * copy is a 48px circular skeleton beside two text-line skeletons whose width comes from Width,
 * which defaults to 290px.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Sms
{
    public class SmsSkeleton : ComponentBase
    {
        [Parameter]
        public int Repeat { get; set; } = 1;

        [Parameter]
        public string Width { get; set; } = "290px";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Repeat values of zero or below render nothing. Each copy reuses the same sequence
            // numbers, which Blazor permits for frames emitted in a loop.
            for (int index = 0; index < Repeat; index++)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "d-flex pa-4 sms-skeleton");

                builder.OpenComponent<MudSkeleton>(2);
                // Circle placeholder sized 48px square, standing in for the avatar.
                builder.AddComponentParameter(3, "SkeletonType", SkeletonType.Circle);
                builder.AddComponentParameter(4, "Width", "48px");
                builder.AddComponentParameter(5, "Height", "48px");
                builder.CloseComponent();
                builder.AddMarkupContent(6, "\n        ");

                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "px-2 py-1");

                // Two stacked line skeletons, both sized by Width, standing in for the sender line
                // and the preview line.
                builder.OpenComponent<MudSkeleton>(9);
                builder.AddComponentParameter(10, "Width", Width);
                builder.CloseComponent();
                builder.AddMarkupContent(11, "\n            ");

                builder.OpenComponent<MudSkeleton>(12);
                builder.AddComponentParameter(13, "Width", Width);
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
