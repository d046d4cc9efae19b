/*
 * Renders, in code rather than Razor markup, a MudBlazor drop-down menu for one SIM card whose
 * single item shows the card's activation count beside a label. The parent supplies the card and a
 * GetInfo function. Opening the menu clears any cached result, so the item shows a spinner. It
 * then awaits GetInfo with the card's id, and the next render replaces the spinner with
 * "used/maximum". Nothing is fetched until the menu is first opened.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms
{
    public class SmsHeaderItemMore : ComponentBase
    {
        /// <summary>
        /// SVG markup handed to MudMenu as its Icon string, which MudBlazor renders as inline
        /// markup.
        /// </summary>
        private const string MoreIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M6.23078 13.5C5.81829 13.5 5.46518 13.3531 5.17143 13.0593C4.87769 12.7656 4.73083 12.4125 4.73083 12C4.73083 11.5875 4.87769 11.2344 5.17143 10.9406C5.46518 10.6469 5.81829 10.5 6.23078 10.5C6.64328 10.5 6.99639 10.6469 7.29013 10.9406C7.58388 11.2344 7.73075 11.5875 7.73075 12C7.73075 12.4125 7.58388 12.7656 7.29013 13.0593C6.99639 13.3531 6.64328 13.5 6.23078 13.5ZM12 13.5C11.5875 13.5 11.2344 13.3531 10.9407 13.0593C10.6469 12.7656 10.5 12.4125 10.5 12C10.5 11.5875 10.6469 11.2344 10.9407 10.9406C11.2344 10.6469 11.5875 10.5 12 10.5C12.4125 10.5 12.7656 10.6469 13.0594 10.9406C13.3531 11.2344 13.5 11.5875 13.5 12C13.5 12.4125 13.3531 12.7656 13.0594 13.0593C12.7656 13.3531 12.4125 13.5 12 13.5ZM17.7692 13.5C17.3567 13.5 17.0036 13.3531 16.7099 13.0593C16.4161 12.7656 16.2693 12.4125 16.2693 12C16.2693 11.5875 16.4161 11.2344 16.7099 10.9406C17.0036 10.6469 17.3567 10.5 17.7692 10.5C18.1817 10.5 18.5348 10.6469 18.8286 10.9406C19.1223 11.2344 19.2692 11.5875 19.2692 12C19.2692 12.4125 19.1223 12.7656 18.8286 13.0593C18.5348 13.3531 18.1817 13.5 17.7692 13.5Z\" />\n    </svg>";

        /// <summary>
        /// SVG markup shown by the MudIcon inside the menu item.
        /// </summary>
        private const string ActivationTimeIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M1.99997 6.80774H16V4.30772C16 4.23079 15.9679 4.16026 15.9038 4.09614C15.8397 4.03204 15.7692 3.99999 15.6922 3.99999H2.3077C2.23077 3.99999 2.16024 4.03204 2.09612 4.09614C2.03202 4.16026 1.99997 4.23079 1.99997 4.30772V6.80774ZM2.3077 19.5C1.80257 19.5 1.375 19.325 1.025 18.975C0.675 18.625 0.5 18.1974 0.5 17.6923V4.30772C0.5 3.80259 0.675 3.37502 1.025 3.02502C1.375 2.67502 1.80257 2.50002 2.3077 2.50002H3.69232V1.15384C3.69232 0.934627 3.76573 0.751619 3.91253 0.604819C4.05931 0.458035 4.24232 0.384644 4.46155 0.384644C4.68077 0.384644 4.86378 0.458035 5.01058 0.604819C5.15736 0.751619 5.23075 0.934627 5.23075 1.15384V2.50002H12.8077V1.13462C12.8077 0.921803 12.8794 0.743602 13.023 0.600018C13.1666 0.456435 13.3448 0.384644 13.5576 0.384644C13.7704 0.384644 13.9486 0.456435 14.0922 0.600018C14.2358 0.743602 14.3076 0.921803 14.3076 1.13462V2.50002H15.6922C16.1974 2.50002 16.625 2.67502 16.975 3.02502C17.325 3.37502 17.5 3.80259 17.5 4.30772V9.77114C17.2602 9.66603 17.0153 9.58109 16.7654 9.51634C16.5154 9.45161 16.2602 9.40065 16 9.36347V8.30772H1.99997V17.6923C1.99997 17.7692 2.03202 17.8397 2.09612 17.9038C2.16024 17.9679 2.23077 18 2.3077 18H8.80962C8.89424 18.2769 8.99648 18.5388 9.11635 18.7855C9.23622 19.0323 9.37243 19.2705 9.525 19.5H2.3077ZM15.1923 20.5C13.9436 20.5 12.8814 20.0622 12.0058 19.1865C11.1301 18.3109 10.6923 17.2487 10.6923 16C10.6923 14.7513 11.1301 13.6891 12.0058 12.8135C12.8814 11.9378 13.9436 11.5 15.1923 11.5C16.441 11.5 17.5032 11.9378 18.3788 12.8135C19.2544 13.6891 19.6922 14.7513 19.6922 16C19.6922 17.2487 19.2544 18.3109 18.3788 19.1865C17.5032 20.0622 16.441 20.5 15.1923 20.5ZM15.6346 15.8192V13.5C15.6346 13.3795 15.591 13.2756 15.5038 13.1885C15.4167 13.1013 15.3128 13.0577 15.1923 13.0577C15.0718 13.0577 14.9679 13.1013 14.8807 13.1885C14.7936 13.2756 14.75 13.3795 14.75 13.5V15.8038C14.75 15.9244 14.7718 16.0391 14.8154 16.1481C14.859 16.257 14.9275 16.3583 15.0211 16.4519L16.5461 17.9769C16.6333 18.0641 16.7356 18.1093 16.8529 18.1125C16.9702 18.1157 17.0756 18.0705 17.1692 17.9769C17.2628 17.8833 17.3096 17.7795 17.3096 17.6654C17.3096 17.5513 17.2628 17.4474 17.1692 17.3538L15.6346 15.8192Z\"/>\n    </svg>";

        [Parameter] public GetUserSimCardsResult SimCard { get; set; } = new GetUserSimCardsResult();
        /// <summary>
        /// Must be set by the parent; OnOpenChanged calls it without a null check.
        /// </summary>
        [Parameter] public Func<Guid, Task<CloudSimInfoResult>> GetInfo { get; set; }
        /// <summary>
        /// Null means nothing has been loaded yet or a reload is in progress, and BuildRenderTree
        /// shows a spinner in that state.
        /// </summary>
        private CloudSimInfoResult? _cloudSimInfo;

        /// <summary>
        /// Runs on every open, so the count is fetched again each time instead of being cached
        /// across openings; closing does nothing. If SimCardId has no value, .Value throws before
        /// any fetch. If GetInfo throws, the field stays null and the spinner remains.
        /// </summary>
        private async Task OnOpenChanged(bool isOpen)
        {
            if (isOpen)
            {
                // Cleared before the await. Blazor renders once when the handler yields, so a
                // stale count from an earlier opening is replaced by the spinner during the fetch.
                _cloudSimInfo = null;
                var info = await GetInfo(SimCard.SimCardId.Value);
                _cloudSimInfo = info;
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals that Blazor uses to diff renders. They must stay
        /// unique and unchanged, so add new frames with new numbers rather than renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudMenu>(0);
            builder.AddComponentParameter(1, "Class", "sms-header__more-btn");
            builder.AddComponentParameter(2, "Icon", MoreIcon);
            builder.AddComponentParameter(3, "PopoverClass", "sms-header__more-popover");
            // Together with TransformOrigin, this pins the popover's top-right corner to the
            // button's bottom-right corner, so it opens below the button with right edges aligned.
            builder.AddComponentParameter(4, "AnchorOrigin", Origin.BottomRight);
            builder.AddComponentParameter(5, "TransformOrigin", Origin.TopRight);
            // Creating the callback with this as receiver makes the component re-render after the
            // async handler finishes, which is what swaps the spinner for the count.
            builder.AddComponentParameter(6, "OpenChanged", EventCallback.Factory.Create<bool>(this, OnOpenChanged));
            // Nested RenderFragments build the menu content, then the item content, then the text
            // content, each with its own builder.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(menuBuilder =>
            {
                menuBuilder.OpenComponent<MudMenuItem>(8);
                menuBuilder.AddComponentParameter(9, "Class", "sms-header__more--activation-time");
                menuBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenElement(11, "div");
                    itemBuilder.AddAttribute(12, "class", "d-flex align-center");

                    itemBuilder.OpenComponent<MudIcon>(13);
                    itemBuilder.AddComponentParameter(14, "Icon", ActivationTimeIcon);
                    itemBuilder.AddComponentParameter(15, "Size", Size.Small);
                    itemBuilder.AddComponentParameter(16, "Class", "mr-2");
                    itemBuilder.CloseComponent();

                    // The spinner frames (17–21) and the text frames (22–28) use separate sequence
                    // ranges, so the diff treats the two branches as different content.
                    if (_cloudSimInfo == null)
                    {
                        itemBuilder.OpenComponent<MudProgressCircular>(17);
                        itemBuilder.AddComponentParameter(18, "Size", Size.Small);
                        itemBuilder.AddComponentParameter(19, "Indeterminate", true);
                        itemBuilder.AddComponentParameter(20, "Class", "mr-2");
                        // Fixed size keeps the spinner close to the space the text takes, so the
                        // label does not jump much when the count arrives.
                        itemBuilder.AddComponentParameter(21, "Style", "width: 20px;height: 20px;");
                        itemBuilder.CloseComponent();
                    }
                    else
                    {
                        itemBuilder.OpenComponent<MudText>(22);
                        itemBuilder.AddComponentParameter(23, "Inline", true);
                        itemBuilder.AddComponentParameter(24, "Class", "typo__500--14 color-neutral--700 mr-1");
                        itemBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(textBuilder =>
                        {
                            // A missing SharedSimInfo shows as 0 on either side, giving "0/0". For
                            // example, UsedCount 3 and MaximumCount 5 render as "3/5", followed by
                            // the activation-slot label.
                            textBuilder.AddContent(26, _cloudSimInfo.SharedSimInfo?.UsedCount ?? 0);
                            textBuilder.AddContent(27, "/");
                            textBuilder.AddContent(28, _cloudSimInfo.SharedSimInfo?.MaximumCount ?? 0);
                        }));
                        itemBuilder.CloseComponent();
                    }

                    // The label is rendered in both branches, so it is visible while loading and
                    // after.
                    itemBuilder.OpenComponent<MudText>(29);
                    itemBuilder.AddComponentParameter(30, "Inline", true);
                    itemBuilder.AddComponentParameter(31, "Class", "typo__500--14 color-neutral--700");
                    itemBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(textBuilder =>
                    {
                        // The localized label text comes from the shared SMS resource set.
                        textBuilder.AddContent(33, SmsResource.ActivationTimeSlot);
                    }));
                    itemBuilder.CloseComponent();

                    itemBuilder.CloseElement();
                }));
                menuBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
