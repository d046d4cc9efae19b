/*
 * Shows a sound-interaction prompt until script reports the first click. On initialization it
 * passes a DotNetObjectReference to itself to the JavaScript function clickListener.firstClick.
 * When script calls OnFirstClick, the flag turns false and a re-render makes BuildRenderTree emit
 * nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components;

public class SoundInteractionAlert : ComponentBase
{
    /// <summary>
    /// Only inner path elements, without an svg wrapper, passed as the MudIcon Icon parameter.
    /// </summary>
    private const string SoundIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M3 9v6h4l5 5V4L7 9H3zm7-.17v6.34L7.83 13H5v-2h2.83L10 8.83zM16.5 12c0-1.77-1.02-3.29-2.5-4.03v8.05c1.48-.73 2.5-2.25 2.5-4.02zM14 3.23v2.06c2.89.86 5 3.54 5 6.71s-2.11 5.85-5 6.71v2.06c4.01-.91 7-4.49 7-8.77 0-4.28-2.99-7.86-7-8.77z\"/>";

    /// <summary>
    /// Starts true so the alert shows at once; only OnFirstClick changes it, and nothing here sets
    /// it back, so the alert stays hidden once dismissed.
    /// </summary>
    private bool _shouldDisplayComponent = true;
    
    [Inject] private IJSRuntime JsRuntime { get; set; } = default!;

    /// <summary>
    /// This method provides function to access C#, so please do NOT remove it.
    /// </summary>
    [JSInvokable]
    public void OnFirstClick()
    {
        _shouldDisplayComponent = false;
        // A call from JavaScript is not a Blazor UI event, so no re-render happens on its own;
        // this queues the render that drops the markup.
        StateHasChanged();
    }
    
    protected override async Task OnInitializedAsync()
    {
        // The reference lets script call this instance's JSInvokable methods; because the call is
        // awaited, initialization waits for the script function to return.
        await JsRuntime.InvokeVoidAsync("clickListener.firstClick",
            DotNetObjectReference.Create(this));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning before any frame is added renders the component as empty, which removes the
        // whole wrapper.
        if (!_shouldDisplayComponent)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sound-interaction__wrapper");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "sound-interaction-alert");
        builder.OpenComponent<MudIcon>(4);
        builder.AddComponentParameter(5, "Class", "sound-interaction-alert__icon");
        builder.AddComponentParameter(6, "Icon", SoundIcon);
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\n            ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "sound-interaction-alert__text-container");
        builder.OpenElement(10, "p");
        builder.AddAttribute(11, "class", "sound-interaction-alert__title");
        builder.AddContent(12, SoundInteractionAlertResource.Title);
        builder.CloseElement();
        builder.AddMarkupContent(13, "\n                ");
        builder.OpenElement(14, "p");
        builder.AddAttribute(15, "class", "sound-interaction-alert__description");
        builder.AddContent(16, SoundInteractionAlertResource.Description);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\n            ");
        builder.OpenElement(18, "button");
        builder.AddAttribute(19, "class", "sound-interaction-alert__button");
        builder.AddContent(20, SoundInteractionAlertResource.Close);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
