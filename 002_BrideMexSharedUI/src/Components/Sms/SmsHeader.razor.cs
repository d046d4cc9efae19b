/*
 * Renders the SMS header as a hand-built render tree: a MudPaper with no elevation wraps a flex
 * row holding a close icon, one SmsHeaderItem per SIM card, and a button that links to the cloud
 * SIM page. The parent's selection id, callbacks and info lookup are handed unchanged to every
 * item, so item interactions reach the parent and are not handled here. The component keeps no
 * state of its own; the close icon's click goes out to JavaScript.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms;

public class SmsHeader : ComponentBase
{
    /// <summary>
    /// Only inner SVG path markup, given to MudIcon's Icon parameter as a string.
    /// </summary>
    private const string CloseMenuIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    /// <summary>
    /// Unlike CloseMenuIcon, this is a complete svg element that carries its own size and viewBox.
    /// </summary>
    private const string BuyIcon =
        "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M11.9997 18.75C11.7871 18.75 11.609 18.6781 11.4654 18.5344C11.3218 18.3906 11.25 18.2125 11.25 18V12.75H5.99997C5.78747 12.75 5.60936 12.678 5.46563 12.5342C5.32188 12.3904 5.25 12.2122 5.25 11.9997C5.25 11.7871 5.32188 11.609 5.46563 11.4654C5.60936 11.3218 5.78747 11.25 5.99997 11.25H11.25V5.99997C11.25 5.78747 11.3219 5.60935 11.4657 5.4656C11.6095 5.32187 11.7877 5.25 12.0003 5.25C12.2129 5.25 12.391 5.32187 12.5346 5.4656C12.6782 5.60935 12.7499 5.78747 12.7499 5.99997V11.25H18C18.2125 11.25 18.3906 11.3219 18.5344 11.4657C18.6781 11.6095 18.75 11.7877 18.75 12.0003C18.75 12.2129 18.6781 12.391 18.5344 12.5346C18.3906 12.6782 18.2125 12.75 18 12.75H12.7499V18C12.7499 18.2125 12.678 18.3906 12.5342 18.5344C12.3904 18.6781 12.2122 18.75 11.9997 18.75Z\"/>\n    </svg>";

    /// <summary>
    /// Defaults to an empty list, so when the parent binds nothing the loop renders no items and
    /// only the close icon and buy button appear.
    /// </summary>
    [Parameter] public List<GetUserSimCardsResult> SimCards { get; set; } = [];
    [Parameter] public EventCallback<GetUserSimCardsResult> SelectedSimCardChanged { get; set; }
    [Parameter] public EventCallback<Guid> ActivateSharedPortSimCard { get; set; }
    /// <summary>
    /// Never read or changed here; it is only forwarded to each SmsHeaderItem.
    /// </summary>
    [Parameter] public long SelectedId { get; set; }
    /// <summary>
    /// Has no default, so it reaches the items as null unless the parent sets it.
    /// </summary>
    [Parameter] public Func<Guid, Task<CloudSimInfoResult?>> GetInfo { get; set; }
    [Inject] private IJSRuntime JsRuntime { get; set; }

    private async Task CloseSubMenu()
    {
        // Calls a page-level JavaScript function named showMenu with the ".sms-inbox" selector, so
        // that script must be loaded on the page.
        await JsRuntime.InvokeVoidAsync("showMenu", ".sms-inbox");
    }

    /// <summary>
    /// Sequence numbers are fixed literals per source position, which Blazor's diff uses to match
    /// frames between renders; keep them unique and in order when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Class", "sms-header__holder");
        // RenderHeader is passed as MudPaper's ChildContent, so it runs inside the paper's own
        // render pass.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderHeader);
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "sms-header d-flex align-center");

        builder.OpenComponent<MudIcon>(6);
        builder.AddComponentParameter(7, "Class", "sms-header__close-menu mx-2 color-neutral--600 cursor-pointer pa-0 ml-4 sms-header__close-menu");
        builder.AddComponentParameter(8, "Icon", CloseMenuIcon);
        builder.AddComponentParameter(9, "Color", Color.Default);
        // Creating the callback with this as receiver makes the header re-render after
        // CloseSubMenu finishes.
        builder.AddComponentParameter(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseSubMenu));
        builder.CloseComponent();

        // Every card reuses sequence numbers 11–16, and with no key set, items are matched to
        // existing ones by their position in the list.
        foreach (var simCard in SimCards)
        {
            builder.OpenComponent<SmsHeaderItem>(11);
            builder.AddComponentParameter(12, "SimCard", simCard);
            builder.AddComponentParameter(13, "SelectedId", SelectedId);
            // The parent's callbacks are wrapped with this as receiver before going to the item.
            builder.AddComponentParameter(14, "SelectedSimCardChanged", EventCallback.Factory.Create<GetUserSimCardsResult>(this, SelectedSimCardChanged));
            builder.AddComponentParameter(15, "ActivateSharedPortSimCard", EventCallback.Factory.Create<Guid>(this, ActivateSharedPortSimCard));
            builder.AddComponentParameter(16, "GetInfo", GetInfo);
            builder.CloseComponent();
        }

        builder.OpenComponent<MudButton>(17);
        builder.AddComponentParameter(18, "Class", "sms-header__buy-btn");
        // A relative Href, resolved against the app's base path.
        builder.AddComponentParameter(19, "Href", "cloud-sim-card");
        builder.AddAttribute(20, "ChildContent", (RenderFragment)RenderBuyButtonContent);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderBuyButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "d-flex align-center");

        builder.OpenComponent<MudIcon>(23);
        builder.AddComponentParameter(24, "Icon", BuyIcon);
        builder.AddComponentParameter(25, "Color", Color.Primary);
        builder.AddComponentParameter(26, "Class", "mr-3");
        builder.CloseComponent();

        // Literal whitespace between elements; it only affects inline spacing in the HTML.
        builder.AddMarkupContent(27, "\n                ");
        builder.OpenElement(28, "div");

        builder.OpenComponent<MudText>(29);
        builder.AddComponentParameter(30, "Class", "typo__400--16 color-neutral--900 no-wrap");
        // The label is read from SmsResource on every render and is not cached.
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, SmsResource.BuyCloudSIM)));
        builder.CloseComponent();

        builder.AddMarkupContent(33, "\n                    ");

        builder.OpenComponent<MudText>(34);
        builder.AddComponentParameter(35, "Class", "typo__400--12 color-neutral--500 no-wrap");
        builder.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, SmsResource.SharedOrDedicatedPort)));
        builder.CloseComponent();

        // Closes the inner text div, then the outer flex div; the closes must match the opens.
        builder.CloseElement();
        builder.CloseElement();
    }
}
