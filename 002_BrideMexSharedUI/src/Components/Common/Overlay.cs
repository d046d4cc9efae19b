/*
 * Renders an empty clickable div with the overlay CSS classes while IsVisible is true, and nothing
 * when it is false; clicks on the div are forwarded to OnOverlayClick.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrideMex.SharedUI.Components.Common
{
    public class Overlay : ComponentBase
    {
        [Parameter]
        public bool IsVisible { get; set; } = true;
        [Parameter] public EventCallback OnOverlayClick { get; set; }
        private async Task HandleClick()
        {
            // Skips the call when no handler is bound, so a click on an overlay with no listener
            // does nothing.
            if (OnOverlayClick.HasDelegate)
            {
                await OnOverlayClick.InvokeAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (IsVisible)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, HandleClick));
                builder.AddAttribute(2, "class", "overlay overlay__container");
                builder.CloseElement();
            }
        }
    }
}
