/*
 * Renders a table column header made of a localized label and a small icon that opens a popover
 * when the mouse hovers over it. The popover shows an explanatory text and a link to the dashboard
 * page for buying a number. Everything is built by hand on the render tree, so each frame is
 * opened, filled and closed in strict nesting order. The component takes no parameters and keeps
 * no state, so every render produces the same tree apart from the resource strings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CallHistory
{
    /// <summary>
    /// Overrides only BuildRenderTree. A header built this way can be dropped into any grid column
    /// as a plain component.
    /// </summary>
    public class CallHistoryDidColumnHeader : ComponentBase
    {
        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer flex div places the label and the menu on one row. It stays open until the
            // last line, so the menu frame nests inside it.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex");
            // The label text comes from the resource class, so it follows the current resource
            // culture rather than being fixed in the markup.
            builder.AddContent(2, CallHistoryResource.Did);
            // Adds only a whitespace text node between the label and the menu, matching the
            // spacing that would appear in written markup.
            builder.AddMarkupContent(3, "\n    ");
            // The menu acts as a hover tooltip. Its activator is the icon button and its body is
            // the popover content.
            builder.OpenComponent<MudMenu>(4);
            builder.AddComponentParameter(5, "DropShadow", false);
            // This class is applied to the popover surface, letting a stylesheet style the tooltip
            // box on its own.
            builder.AddComponentParameter(6, "PopoverClass", "call-history-did-tooltip__popover");
            // MouseOver opens the menu on hover instead of on click.
            builder.AddComponentParameter(7, "ActivationEvent", MouseEvent.MouseOver);
            // With a TopCenter anchor and a BottomCenter transform origin, the popover's bottom
            // center is pinned to the icon's top center, so it opens above the icon.
            builder.AddComponentParameter(8, "AnchorOrigin", Origin.TopCenter);
            builder.AddComponentParameter(9, "TransformOrigin", Origin.BottomCenter);
            // Nested fragments keep counting sequence numbers from the outer builder (11, 12, …).
            // Every sequence number in the method stays unique and in source order, which the
            // renderer's diffing relies on.
            builder.AddAttribute(10, "ActivatorContent", new RenderFragment(activator => {
                activator.OpenComponent<MudButton>(11);
                activator.AddComponentParameter(12, "Class", "call-history-did-tooltip__icon");
                activator.AddAttribute(13, "ChildContent", new RenderFragment(button => {
                    button.OpenComponent<MudIcon>(14);
                    button.AddComponentParameter(15, "Class", "d-flex align-center ml-1");
                    // Icon accepts raw SVG markup as a string. The svg's inline 24px size and the
                    // Size.Small parameter both affect how large it appears.
                    button.AddComponentParameter(16, "Icon", "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M11.989 17.6153C12.2745 17.6153 12.5157 17.5168 12.7125 17.3196C12.9093 17.1224 13.0077 16.8811 13.0077 16.5956C13.0077 16.31 12.9091 16.0689 12.712 15.8721C12.5148 15.6753 12.2735 15.5769 11.9879 15.5769C11.7024 15.5769 11.4612 15.6755 11.2645 15.8726C11.0677 16.0698 10.9693 16.3111 10.9693 16.5967C10.9693 16.8822 11.0678 17.1234 11.265 17.3202C11.4621 17.5169 11.7035 17.6153 11.989 17.6153ZM12.0017 21.5C10.6877 21.5 9.45271 21.2506 8.29658 20.752C7.14043 20.2533 6.13475 19.5765 5.27953 18.7217C4.4243 17.8669 3.74724 16.8616 3.24836 15.706C2.74947 14.5504 2.50003 13.3156 2.50003 12.0017C2.50003 10.6877 2.74936 9.45268 3.24803 8.29655C3.7467 7.1404 4.42345 6.13472 5.27828 5.2795C6.13313 4.42427 7.13837 3.74721 8.29401 3.24833C9.44962 2.74944 10.6844 2.5 11.9983 2.5C13.3123 2.5 14.5473 2.74933 15.7034 3.248C16.8596 3.74667 17.8653 4.42342 18.7205 5.27825C19.5757 6.1331 20.2528 7.13834 20.7517 8.29398C21.2505 9.44959 21.5 10.6844 21.5 11.9983C21.5 13.3122 21.2506 14.5473 20.752 15.7034C20.2533 16.8596 19.5766 17.8652 18.7217 18.7205C17.8669 19.5757 16.8616 20.2527 15.706 20.7516C14.5504 21.2505 13.3156 21.5 12.0017 21.5ZM12 20C14.2333 20 16.125 19.225 17.675 17.675C19.225 16.125 20 14.2333 20 12C20 9.76664 19.225 7.87498 17.675 6.32498C16.125 4.77498 14.2333 3.99997 12 3.99997C9.76667 3.99997 7.87501 4.77498 6.32501 6.32498C4.77501 7.87498 4.00001 9.76664 4.00001 12C4.00001 14.2333 4.77501 16.125 6.32501 17.675C7.87501 19.225 9.76667 20 12 20ZM12.081 7.7192C12.5424 7.7192 12.9417 7.86444 13.2789 8.15493C13.616 8.44541 13.7846 8.80851 13.7846 9.24423C13.7846 9.61089 13.6769 9.93909 13.4616 10.2288C13.2462 10.5186 13 10.7885 12.7231 11.0385C12.3601 11.3605 12.0405 11.7147 11.7643 12.1011C11.4881 12.4875 11.3404 12.9179 11.3212 13.3923C11.3148 13.5743 11.3789 13.7269 11.5135 13.85C11.6481 13.973 11.8051 14.0346 11.9846 14.0346C12.1769 14.0346 12.3397 13.9705 12.4731 13.8423C12.6064 13.7141 12.6916 13.557 12.7288 13.3711C12.7955 13.0275 12.9375 12.7215 13.1548 12.4529C13.3721 12.1843 13.6075 11.9289 13.861 11.6867C14.2255 11.3314 14.5436 10.9441 14.8154 10.5247C15.0872 10.1052 15.2231 9.63738 15.2231 9.12115C15.2231 8.32885 14.9109 7.67789 14.2865 7.16827C13.6622 6.65866 12.9333 6.40385 12.1 6.40385C11.5051 6.40385 10.9442 6.53558 10.4173 6.79905C9.89041 7.0625 9.48016 7.44679 9.18656 7.95193C9.09554 8.10704 9.06632 8.27032 9.09891 8.44175C9.13149 8.61317 9.21946 8.74333 9.36283 8.83223C9.54531 8.93381 9.73271 8.9628 9.92501 8.9192C10.1173 8.87562 10.2808 8.76601 10.4154 8.59038C10.6179 8.32754 10.8631 8.11664 11.151 7.95768C11.4388 7.79869 11.7488 7.7192 12.081 7.7192Z\"/>\n    </svg>");
                    button.AddComponentParameter(17, "Size", Size.Small);
                    button.CloseComponent();
                }));
                activator.CloseComponent();
            }));
            // ChildContent is the body shown only while the menu is open.
            builder.AddAttribute(18, "ChildContent", new RenderFragment(content => {
                content.OpenElement(19, "div");
                content.AddAttribute(20, "class", "d-flex flex-row");
                content.OpenComponent<MudText>(21);
                content.AddComponentParameter(22, "Class", "typo__400--12 color-base--white");
                content.AddAttribute(23, "ChildContent", new RenderFragment(text => {
                    // The popover spells out the full term behind the short column label.
                    text.AddContent(24, CallHistoryResource.DirectInwardDialing);
                }));
                content.CloseComponent();
                content.AddMarkupContent(25, "\n                ");
                content.OpenComponent<MudLink>(26);
                content.AddComponentParameter(27, "Class", "typo__400--12 color-primary--400 ml-1");
                content.AddComponentParameter(28, "Underline", Underline.Always);
                // The relative href "dashboard" is resolved against the page's base address, not
                // the current route.
                content.AddComponentParameter(29, "Href", "dashboard");
                content.AddAttribute(30, "ChildContent", new RenderFragment(link => {
                    link.AddContent(31, CallHistoryResource.BuyDid);
                }));
                content.CloseComponent();
                content.CloseElement();
            }));
            // The menu component must be closed before the outer div, because frames have to close
            // in reverse order of opening.
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
