/*
 * Renders a bar that shows how many numbers are selected for purchase against a limit, lets the
 * user remove selections from a dropdown, and forwards a "next" action. The parent owns Items and
 * MaxCount. IsActive is recomputed from them on every render and drives the menu's Disabled flag,
 * the active CSS modifier classes, and whether OnNextClick calls OnNext. Removing an entry changes
 * Items in place and then raises ItemsChanged with that same list, so a two-way binding in the
 * parent sees the change. All markup is built by hand in BuildRenderTree through nested
 * RenderFragment lambdas, one per child-content slot.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.VirtualNumber;

public class VirtualNumberPurchasePhoneInput : ComponentBase
{
    /// <summary>
    /// Inline SVG markup passed as an Icon parameter. ArrowDropDownIcon, DeleteIcon and
    /// ArrowForwardIcon below are used the same way, for the menu's end icon, each row's delete
    /// button and the next button.
    /// </summary>
    private const string SimIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M5.25002 20.5C5.00785 20.5 4.78705 20.4253 4.58762 20.2759C4.3882 20.1266 4.25644 19.9295 4.19234 19.6846L1.56542 10.3154C1.49492 10.1141 1.53012 9.92791 1.67104 9.75676C1.81197 9.58559 2.00112 9.50001 2.23849 9.50001H7.25002L11.3808 3.31544C11.4427 3.21629 11.5295 3.13574 11.641 3.07379C11.7526 3.01182 11.8703 2.98083 11.9942 2.98083C12.1181 2.98083 12.2359 3.01182 12.3474 3.07379C12.4589 3.13574 12.5457 3.21629 12.6077 3.31544L16.7192 9.50001H21.7615C21.9989 9.50001 22.188 9.58559 22.3289 9.75676C22.4699 9.92791 22.5051 10.1141 22.4346 10.3154L19.7884 19.6846C19.7141 19.9277 19.5728 20.1244 19.3646 20.2747C19.1564 20.4249 18.9259 20.5 18.673 20.5H5.25002ZM5.49999 19H18.5L20.7 11H3.29999L5.49999 19ZM12 16.5C12.409 16.5 12.7612 16.3522 13.0567 16.0567C13.3522 15.7612 13.5 15.409 13.5 15C13.5 14.591 13.3522 14.2388 13.0567 13.9433C12.7612 13.6478 12.409 13.5 12 13.5C11.591 13.5 11.2388 13.6478 10.9433 13.9433C10.6478 14.2388 10.5 14.591 10.5 15C10.5 15.409 10.6478 15.7612 10.9433 16.0567C11.2388 16.3522 11.591 16.5 12 16.5ZM9.06922 9.50001H14.9154L11.9846 5.08846L9.06922 9.50001Z\"/>\n    </svg>";

    private const string ArrowDropDownIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M11.3769 14.0211L9.14235 11.7865C8.85773 11.5019 8.79331 11.1747 8.94908 10.8048C9.10484 10.4349 9.38528 10.25 9.7904 10.25H14.2288C14.6339 10.25 14.9144 10.4349 15.0702 10.8048C15.2259 11.1747 15.1615 11.5019 14.8769 11.7865L12.6423 14.0211C12.5487 14.1147 12.45 14.1833 12.3462 14.2269C12.2423 14.2705 12.1301 14.2922 12.0096 14.2922C11.8891 14.2922 11.7769 14.2705 11.6731 14.2269C11.5692 14.1833 11.4705 14.1147 11.3769 14.0211Z\" />\n    </svg>";

    private const string DeleteIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M7.3077 20.5C6.80257 20.5 6.375 20.325 6.025 19.975C5.675 19.625 5.5 19.1974 5.5 18.6923V5.99999H5.25C5.03718 5.99999 4.85898 5.9282 4.7154 5.78462C4.5718 5.64103 4.5 5.46283 4.5 5.25002C4.5 5.0372 4.5718 4.859 4.7154 4.71542C4.85898 4.57182 5.03718 4.50002 5.25 4.50002H8.99997C8.99997 4.24875 9.08779 4.0385 9.26342 3.86927C9.43907 3.70003 9.65254 3.61542 9.90382 3.61542H14.0961C14.3474 3.61542 14.5609 3.70003 14.7365 3.86927C14.9122 4.0385 15 4.24875 15 4.50002H18.75C18.9628 4.50002 19.141 4.57182 19.2845 4.71542C19.4281 4.859 19.5 5.0372 19.5 5.25002C19.5 5.46283 19.4281 5.64103 19.2845 5.78462C19.141 5.9282 18.9628 5.99999 18.75 5.99999H18.5V18.6923C18.5 19.1974 18.325 19.625 17.975 19.975C17.625 20.325 17.1974 20.5 16.6922 20.5H7.3077ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H16.6922C16.782 19 16.8557 18.9711 16.9134 18.9134C16.9711 18.8557 17 18.782 17 18.6923V5.99999H6.99997ZM9.40385 16.25C9.40385 16.4628 9.47564 16.641 9.61922 16.7846C9.76281 16.9282 9.94101 17 10.1538 17C10.3666 17 10.5448 16.9282 10.6884 16.7846C10.832 16.641 10.9038 16.4628 10.9038 16.25V8.74997C10.9038 8.53715 10.832 8.35895 10.6884 8.21537C10.5448 8.07178 10.3666 7.99999 10.1538 7.99999C9.94101 7.99999 9.76281 8.07178 9.61922 8.21537C9.47564 8.35895 9.40385 8.53715 9.40385 8.74997V16.25ZM13.0961 16.25C13.0961 16.4628 13.1679 16.641 13.3115 16.7846C13.4551 16.9282 13.6333 17 13.8461 17C14.0589 17 14.2371 16.9282 14.3807 16.7846C14.5243 16.641 14.5961 16.4628 14.5961 16.25V8.74997C14.5961 8.53715 14.5243 8.35895 14.3807 8.21537C14.2371 8.07178 14.0589 7.99999 13.8461 7.99999C13.6333 7.99999 13.4551 8.07178 13.3115 8.21537C13.1679 8.35895 13.0961 8.53715 13.0961 8.74997V16.25ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H6.99997V5.99999Z\"/>\n    </svg>";

    private const string ArrowForwardIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M11.4731 19.0885C11.3282 18.9436 11.2532 18.768 11.2481 18.5616C11.243 18.3552 11.3128 18.1795 11.4577 18.0346L16.7423 12.75H5.13462C4.9218 12.75 4.7436 12.6782 4.60002 12.5346C4.45644 12.391 4.38464 12.2128 4.38464 12C4.38464 11.7872 4.45644 11.609 4.60002 11.4654C4.7436 11.3218 4.9218 11.25 5.13462 11.25H16.7423L11.4577 5.9654C11.3128 5.82053 11.243 5.6449 11.2481 5.4385C11.2532 5.23208 11.3282 5.05644 11.4731 4.91158C11.618 4.76671 11.7936 4.69427 12 4.69427C12.2064 4.69427 12.382 4.76671 12.5269 4.91158L18.9827 11.3674C19.0763 11.4507 19.1423 11.5468 19.1807 11.6558C19.2192 11.7648 19.2384 11.8795 19.2384 12C19.2384 12.1141 19.2192 12.2247 19.1807 12.3317C19.1423 12.4388 19.0763 12.5391 18.9827 12.6327L12.5269 19.0885C12.382 19.2333 12.2064 19.3058 12 19.3058C11.7936 19.3058 11.618 19.2333 11.4731 19.0885Z\"/>\n    </svg>";

    /// <summary>
    /// Raised by RemoveItem with the list after the removal, paired with Items so a parent can bind
    /// the list two-way.
    /// </summary>
    [Parameter]
    public EventCallback<List<DidNumbersResultDto>> ItemsChanged { get; set; } = new();
    /// <summary>
    /// Shared with the parent by reference: RemoveItem removes entries from this list directly, not
    /// from a copy.
    /// </summary>
    [Parameter]
    public List<DidNumbersResultDto> Items { get; set; } = new();
    /// <summary>
    /// Called only from OnNextClick, and only while IsActive holds.
    /// </summary>
    [Parameter]
    public Action OnNext { get; set; } = null!;
    /// <summary>
    /// Upper bound for a valid selection. At the default of 0, IsActive can never be true.
    /// </summary>
    [Parameter]
    public int MaxCount { get; set; }
    
    /// <summary>
    /// True only for 1 through MaxCount selections. With MaxCount 5, 0 items gives false, 3 gives
    /// true and 6 gives false. It is evaluated on each access, so every render sees the current
    /// count.
    /// </summary>
    private bool IsActive => Items.Count > 0 && Items.Count <= MaxCount;
    
    private void RemoveItem(DidNumbersResultDto item)
    {
        // List.Remove drops the first entry equal to item and leaves the list unchanged if none
        // matches. ItemsChanged is raised in both cases.
        Items.Remove(item);
        ItemsChanged.InvokeAsync(Items);
    }
    
    private void OnNextClick()
    {
        // The next button is never disabled, only restyled, so this check is what stops OnNext
        // when the selection is empty or over the limit.
        if (IsActive)
        {
            OnNext();
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per call site so Blazor's diff can match frames between renders.
    /// Frames 20 through 37 repeat once per item inside the loop.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        // Appends the active modifier class while IsActive. Otherwise the value is the base class
        // followed by a space.
        builder.AddComponentParameter(2, "Class", "virtual-number__purchase-phone-input " + (IsActive ? "virtual-number__purchase-phone-input--active" : string.Empty));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudIcon>(4);
            content.AddComponentParameter(5, "Icon", SimIcon);
            content.AddComponentParameter(6, "Class", "ma-4");
            content.CloseComponent();
            content.AddMarkupContent(7, "\n    \n    ");

            content.OpenComponent<MudMenu>(8);
            // Label is the count, a slash, the limit and then localized text. For example, 3 items
            // with MaxCount 5 gives "3/5 " followed by VirtualNumberResource.NumberSelected.
            content.AddComponentParameter(9, "Label", Items.Count + "/" + MaxCount + " " + VirtualNumberResource.NumberSelected);
            content.AddComponentParameter(10, "Variant", Variant.Outlined);
            content.AddComponentParameter(11, "DropShadow", false);
            content.AddComponentParameter(12, "AnchorOrigin", Origin.BottomRight);
            content.AddComponentParameter(13, "TransformOrigin", Origin.TopRight);
            content.AddComponentParameter(14, "EndIcon", ArrowDropDownIcon);
            // Disabled while inactive, so the list cannot be opened with zero selections or with
            // more than MaxCount.
            content.AddComponentParameter(15, "Disabled", !IsActive);
            content.AddComponentParameter(16, "Class", "virtual-number__purchase-phone-input-menu " + (IsActive ? "virtual-number__purchase-phone-input-menu--active" : string.Empty));
            content.AddComponentParameter(17, "PopoverClass", "virtual-number__purchase-phone-input-popover");
            content.AddComponentParameter(18, "ListClass", "virtual-number__purchase-phone-input-list");
            content.AddAttribute(19, "ChildContent", (RenderFragment)(menuContent =>
            {
                // One MudMenuItem per selected number, in list order. An empty list yields an
                // empty menu, which is also disabled through IsActive.
                foreach (var item in Items)
                {
                    menuContent.OpenComponent<MudMenuItem>(20);
                    menuContent.AddAttribute(21, "ChildContent", (RenderFragment)(itemContent =>
                    {
                        itemContent.OpenElement(22, "div");
                        itemContent.AddAttribute(23, "class", "d-flex align-center");
                        itemContent.OpenComponent<MudImage>(24);
                        // The flag image source is looked up from the item's Country code via
                        // CountryUtil.
                        itemContent.AddComponentParameter(25, "Src", CountryUtil.GetFlagByCode(item.Country));
                        itemContent.AddComponentParameter(26, "Width", (int?)22);
                        itemContent.AddComponentParameter(27, "Height", (int?)15);
                        itemContent.AddComponentParameter(28, "Class", "mr-2 rounded");
                        itemContent.AddComponentParameter(29, "ObjectFit", ObjectFit.Cover);
                        itemContent.CloseComponent();
                        itemContent.AddMarkupContent(30, "\n                    ");
                        // The number is shown through PhoneUtil formatting rather than as stored
                        // in the DTO.
                        itemContent.AddContent(31, PhoneUtil.ToPhoneNumberFormat(item.Number));
                        itemContent.AddMarkupContent(32, "\n                    ");
                        itemContent.OpenComponent<MudIconButton>(33);
                        itemContent.AddComponentParameter(34, "Icon", DeleteIcon);
                        itemContent.AddComponentParameter(35, "Color", Color.Error);
                        itemContent.AddComponentParameter(36, "Class", "ml-1");
                        // The lambda captures this pass's item, because foreach gives a fresh
                        // variable per iteration, so each button removes its own row. Creating the
                        // callback with this component as receiver makes the component re-render
                        // after the click.
                        itemContent.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => RemoveItem(item)));
                        itemContent.CloseComponent();
                        itemContent.CloseElement();
                    }));
                    menuContent.CloseComponent();
                }
            }));
            content.CloseComponent();
            content.AddMarkupContent(38, "\n    \n    ");

            content.OpenComponent<MudIconButton>(39);
            content.AddComponentParameter(40, "Icon", ArrowForwardIcon);
            content.AddComponentParameter(41, "Variant", Variant.Filled);
            content.AddComponentParameter(42, "DropShadow", false);
            // Routed through OnNextClick so the IsActive check runs on each click.
            content.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNextClick));
            content.AddComponentParameter(44, "Class", "virtual-number__purchase-phone-next " + (IsActive ? "virtual-number__purchase-phone-next--active" : string.Empty));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
