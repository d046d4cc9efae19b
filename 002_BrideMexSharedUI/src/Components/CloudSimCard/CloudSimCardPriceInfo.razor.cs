/*
 * Shows the price and port-type step of a cloud SIM card order as a Blazor component whose markup
 * is built by hand in BuildRenderTree. On initialization it awaits the parent-supplied price
 * delegate and then the shared-SIM activation delegate, and shows content through LoadingWrapper
 * only after both have finished. Any exception from either call switches the whole view to
 * UnknownError, whose retry runs initialization again. Editing an item in a
 * CloudSimCardPriceInfoDetail child updates the matching entry of SelectedMobileNumberIds in
 * place, notifies the parent and fetches prices again. Next hands the same list to OnNext.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.SharedUI.Components.CloudSimCard;

public class CloudSimCardPriceInfo : ComponentBase
{
    /// <summary>
    /// These two error codes are taken out of the normal alert path: GetPriceInfoAsync passes the
    /// error's Values to ShowUnavailableNumberMessage and leaves _error empty.
    /// </summary>
    private const int FirstUnavailableNumberCode = 11995102;
    private const int LastUnavailableNumberCode = 11995103;

    /// <summary>
    /// _isLoaded gates the whole component through LoadingWrapper, while _isPriceDetailsLoaded only
    /// controls the overlay over the price list, so a re-price after an edit dims the list without
    /// hiding the page.
    /// </summary>
    private bool _isLoaded;
    private bool _isPriceDetailsLoaded;
    /// <summary>
    /// Once set, this flag is cleared only by RetryAsync. An exception during a later re-price
    /// therefore keeps the UnknownError view up until the user retries.
    /// </summary>
    private bool _unknownError;
    private Error _error = new();
    private GetCloudSimCardPriceDetailsResult _priceInfo = new();
    private GetSharedSimActivationInfoResult _sharedSimActivationInfoResult = new();

    [Parameter]
    public List<CloudsimCardOrdersRequest> SelectedMobileNumberIds { get; set; } = [];

    [Parameter]
    public Func<GetCloudSimCardPriceDetailsRequest, Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>> GetPriceInfo { get; set; } = null!;

    [Parameter]
    public string NextBtnTitle { get; set; } = null!;

    [Parameter]
    public EventCallback<List<CloudsimCardOrdersRequest>> SelectedMobileNumberIdsChanged { get; set; }

    [Parameter]
    public EventCallback<List<CloudsimCardOrdersRequest>> OnNext { get; set; }

    [Parameter]
    public EventCallback BackButtonMethod { get; set; }

    [Parameter]
    public Func<IDictionary<string, string>, Task> ShowUnavailableNumberMessage { get; set; } = null!;

    [Parameter]
    public Func<Task<ApiResponseBase<GetSharedSimActivationInfoResult>>> GetSharedSimActivationInfo { get; set; } = null!;

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = null!;

    [Inject]
    private ILogger<CloudSimCardPriceInfo> Logger { get; set; }

    /// <summary>
    /// Fills the resource format with the monthly limit as argument 0 and ActivationDuration
    /// divided by 60 as argument 1. For example, a duration of 120 is shown as 2.
    /// </summary>
    private string SharedPortLimitsText =>
        string.Format(CloudSimCardResource.SharedPortDescription2,
            _sharedSimActivationInfoResult.MonthlyActivationLimit,
            _sharedSimActivationInfoResult.ActivationDuration / 60);

    /// <summary>
    /// Runs the requests in sequence, prices first. Both helpers catch their own exceptions, so
    /// _isLoaded always becomes true, even when a call failed.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetPriceInfoAsync();
        await GetSharedSimActivationInfoAsync();
        _isLoaded = true;
    }

    private async Task GetPriceInfoAsync()
    {
        // Replacing the error before the request clears an alert left over from an earlier
        // attempt. The unavailable-number branch below relies on this to show no alert.
        _error = new();
        _isPriceDetailsLoaded = false;
        try
        {
            // The request sends the parameter list itself, with Currency left null.
            ApiResponseBase<GetCloudSimCardPriceDetailsResult> response = await GetPriceInfo
            (new GetCloudSimCardPriceDetailsRequest()
            {
                SimCardIdPortType = this.SelectedMobileNumberIds,
                Currency = null
            });

            // On the unavailable-number and other error branches _priceInfo is left as it was, so
            // the rows from the last successful call stay on screen.
            if (response.Success)
                _priceInfo = response.Data;
            else if (response.Error.Code is FirstUnavailableNumberCode or LastUnavailableNumberCode)
                await ShowUnavailableNumberMessage(response.Error.Values);
            else
                _error = response.Error;
        }
        catch (Exception e)
        {
            _unknownError = true;
            Logger.LogError(e, "Error in cloud sim card price info");
        }

        // Set on every path, including the exception path, so the overlay never stays up after a
        // failed call.
        _isPriceDetailsLoaded = true;
        // An explicit render is needed because this method also runs from PriceInfoDetailChanged,
        // outside the lifecycle's own render points.
        StateHasChanged();
    }

    private async Task GetSharedSimActivationInfoAsync()
    {
        // Any _error left by GetPriceInfoAsync is kept. OnInitializedAsync calls this method
        // second.
        try
        {
            // A failed response here overwrites _error, so this error replaces any error shown
            // from the price call.
            ApiResponseBase<GetSharedSimActivationInfoResult> response = await GetSharedSimActivationInfo();

            if (response.Success)
                _sharedSimActivationInfoResult = response.Data;
            else
                _error = response.Error;
        }
        catch (Exception e)
        {
            _unknownError = true;
            Logger.LogError(e, "Error in get shared sim activation info in cloud sim card price info");
        }

        StateHasChanged();
    }

    /// <summary>
    /// _error is not reset here; GetPriceInfoAsync resets it as the first step of initialization.
    /// Clearing _isLoaded shows the loading state again while both requests repeat.
    /// </summary>
    private async Task RetryAsync()
    {
        _unknownError = false;
        _isLoaded = false;
        await OnInitializedAsync();
    }

    private async Task Next()
    {
        // The list passed on includes any port-type and year edits made through
        // PriceInfoDetailChanged.
        await OnNext.InvokeAsync(this.SelectedMobileNumberIds);
    }

    /// <summary>
    /// Called by each CloudSimCardPriceInfoDetail child with its edited values.
    /// </summary>
    private async Task PriceInfoDetailChanged(CloudsimCardOrdersRequest info)
    {
        // First needs an entry whose Id matches; with none it throws, and the exception is not
        // caught here.
        var item = SelectedMobileNumberIds.First(x => x.Id == info.Id);
        // The existing object is changed rather than replaced, so any holder of a reference to
        // this list or its items sees the new PortType and Years.
        item.PortType = info.PortType;
        item.Years = info.Years;

        // The parent is told about the change before the new price request is sent, so it already
        // holds the edited list while prices reload.
        await this.SelectedMobileNumberIdsChanged.InvokeAsync(SelectedMobileNumberIds);

        await GetPriceInfoAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // LoadingWrapper receives RenderContent as a fragment and decides from IsLoaded when to
        // render it.
        builder.OpenComponent<LoadingWrapper>(0);
        builder.AddComponentParameter(1, "IsLoaded", _isLoaded);
        builder.AddComponentParameter(2, "Class", "cloud-sim-card__price-info-loading");
        builder.AddComponentParameter(3, "ContentWrapper", (RenderFragment)RenderContent);
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        // The error branch and the grid branch use different sequence numbers (0–1 versus 2–3), so
        // the renderer treats them as distinct frames when switching between them.
        if (_unknownError)
        {
            builder.OpenComponent<UnknownError>(0);
            // Retry clears the flag and sends both requests again.
            builder.AddComponentParameter(1, "OnRetry", EventCallback.Factory.Create(this, RetryAsync));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudGrid>(2);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(grid =>
        {
            // Each section helper opens a region under the sequence given here, so each one can
            // number its own frames from 0 without clashing with the others.
            RenderHeader(grid, 0);
            RenderMobileDescriptions(grid, 1);
            RenderErrorMessage(grid, 2);
            RenderPriceSection(grid, 3);
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", "d-flex justify-start pa-0");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            RenderText(item, 0, "typo__500--18 color-neutral--900 mr-1", CloudSimCardResource.Type, inline: true);
            RenderText(item, 1, "typo__500--18 color-neutral--600", CloudSimCardResource.ChooseYourPreferredType, inline: true);
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderMobileDescriptions(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        // d-md-none limits these expansion panels to small screens. RenderDesktopDescriptions
        // shows the same two lists beside the prices at the md breakpoint and up.
        builder.AddComponentParameter(2, "Class", "d-md-none pa-0 mt-4");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudExpansionPanels>(0);
            item.AddComponentParameter(1, "ChildContent", (RenderFragment)(panels =>
            {
                // Both panels reuse the list helpers that the desktop column uses, so the
                // shared-port and dedicated-port text appear once in code but in two layouts.
                RenderExpansionPanel(panels, 0, CloudSimCardResource.SharedPort, list => RenderSharedPortList(list, 0));
                RenderExpansionPanel(panels, 1, CloudSimCardResource.DedicatedPort, list => RenderDedicatedPortList(list, 0));
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderErrorMessage(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", "pa-0");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<AlertMessage>(0);
            // The alert shows only while _error carries a nonzero Code. The unavailable-number
            // branch and successful calls leave it hidden.
            item.AddComponentParameter(1, "Show", _error.Code != 0);
            item.AddComponentParameter(2, "Error", _error);
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderPriceSection(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", "mt-4");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudGrid>(0);
            item.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
            {
                // From md up, the details take 8 of 12 columns and the descriptions the other 4.
                // Below md the descriptions column is hidden, and the details span all 12 columns.
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 12);
                grid.AddComponentParameter(2, "md", 8);
                grid.AddComponentParameter(3, "Class", "pa-0 pr-md-6");
                grid.AddComponentParameter(4, "ChildContent", (RenderFragment)RenderPriceDetails);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(5);
                grid.AddComponentParameter(6, "xs", 4);
                grid.AddComponentParameter(7, "Class", "pa-0 d-none d-md-block");
                grid.AddComponentParameter(8, "ChildContent", (RenderFragment)RenderDesktopDescriptions);
                grid.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderPriceDetails(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "relative");
        // The overlay is absolutely positioned inside the relative div, so it covers only the
        // price items while _isPriceDetailsLoaded is false.
        builder.OpenComponent<MudOverlay>(2);
        builder.AddComponentParameter(3, "Visible", !_isPriceDetailsLoaded);
        builder.AddComponentParameter(4, "DarkBackground", true);
        builder.AddComponentParameter(5, "Absolute", true);
        builder.AddComponentParameter(6, "Class", "rounded-12");
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<MudProgressCircular>(0);
            overlay.AddComponentParameter(1, "Color", Color.Primary);
            overlay.AddComponentParameter(2, "Indeterminate", true);
            overlay.AddComponentParameter(3, "Class", "cloud-sim-card__price-detail-progress");
            overlay.CloseComponent();
        }));
        builder.CloseComponent();
        // Each iteration reuses sequences 8–10, as loops in render trees do. With no key set, the
        // renderer matches these children by position in the list.
        foreach (CloudSimCardPriceItem priceItem in _priceInfo.Items)
        {
            builder.OpenComponent<CloudSimCardPriceInfoDetail>(8);
            builder.AddComponentParameter(9, "PriceInfos", priceItem);
            // The handler is passed as a plain Func, not an EventCallback, so the child's await
            // runs the whole update-and-reprice chain above.
            builder.AddComponentParameter(10, "PriceInfoDetailChanged", new Func<CloudsimCardOrdersRequest, Task>(PriceInfoDetailChanged));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "d-flex justify-space-between mt-6");
        RenderText(builder, 13, "typo__400--20 color-neutral--500", CloudSimCardResource.TotalCheckout);
        // The subtotal and currency come from the last successful price response and are formatted
        // with the user's culture from IBaseInfoServices.
        RenderText(builder, 14, "typo__700--20 color-neutral--900 cloud-sim-card__price-total-checkout",
            CurrencyUtil.ToFormattedString(_priceInfo.Subtotal, _priceInfo.Currency, BaseInfo.UserCulture, true));
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "d-flex justify-space-between mt-8 gap-2");

        builder.OpenComponent<MudButton>(17);
        // Wraps the parent's BackButtonMethod so the button's click invokes it with this component
        // as the receiver.
        builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackButtonMethod));
        builder.AddComponentParameter(19, "Variant", Variant.Filled);
        builder.AddComponentParameter(20, "DropShadow", false);
        builder.AddComponentParameter(21, "Class", "cloud-sim-card__back-btn typo__700--18 color-neutral--700");
        builder.AddComponentParameter(22, "ChildContent", (RenderFragment)(button => button.AddContent(0, CloudSimCardResource.Back)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(23);
        builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
        builder.AddComponentParameter(25, "Variant", Variant.Filled);
        builder.AddComponentParameter(26, "DropShadow", false);
        builder.AddComponentParameter(27, "Color", Color.Primary);
        builder.AddComponentParameter(28, "Class", "cloud-sim-card__payment-btn typo__700--18");
        builder.AddComponentParameter(29, "ChildContent", (RenderFragment)(button =>
            button.AddContent(0, StringExtensions.IsNullOrEmpty(NextBtnTitle) ? CloudSimCardResource.Payment : NextBtnTitle)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderDesktopDescriptions(RenderTreeBuilder builder)
    {
        // Shown only from md up, as set by the column classes in RenderPriceSection.
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "pa-3 rounded-12 cloud-sim-card__price-description-paper");
        builder.AddComponentParameter(2, "Elevation", 0);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenElement(0, "div");
            paper.AddAttribute(1, "class", "mb-3 cloud-sim-card__price-description rounded-12 pa-3");
            RenderText(paper, 2, "typo__400--18 color-neutral--500 mb-3", CloudSimCardResource.SharedPort);
            RenderSharedPortList(paper, 3);
            paper.CloseElement();

            paper.OpenElement(4, "div");
            paper.AddAttribute(5, "class", "cloud-sim-card__price-description rounded-12 pa-3");
            RenderText(paper, 6, "typo__400--18 color-neutral--500 mb-3", CloudSimCardResource.DedicatedPort);
            RenderDedicatedPortList(paper, 7);
            paper.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void RenderSharedPortList(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "typo__400--14 color-neutral--900");
        builder.OpenElement(2, "li");
        builder.AddContent(3, CloudSimCardResource.SharedPortDescription1);
        builder.CloseElement();
        builder.OpenElement(4, "li");
        // This line uses the computed limits text, so it shows whatever activation info the last
        // call stored, or the values of a default result if that call failed.
        builder.AddContent(5, SharedPortLimitsText);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Static because the dedicated-port text comes only from resources and needs no instance
    /// state.
    /// </summary>
    private static void RenderDedicatedPortList(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "ul");
        builder.AddAttribute(1, "class", "typo__400--14 color-neutral--900");
        builder.OpenElement(2, "li");
        builder.AddContent(3, CloudSimCardResource.DedicatedPortDescription1);
        builder.CloseElement();
        builder.OpenElement(4, "li");
        builder.AddContent(5, CloudSimCardResource.DedicatedPortDescription2);
        builder.CloseElement();
        builder.OpenElement(6, "li");
        builder.AddContent(7, CloudSimCardResource.DedicatedPortDescription3);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The panel body is passed in as a RenderFragment, so callers choose the list helper that
    /// renders inside it.
    /// </summary>
    private static void RenderExpansionPanel(RenderTreeBuilder builder, int sequence, string text, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudExpansionPanel>(0);
        builder.AddComponentParameter(1, "Text", text);
        builder.AddComponentParameter(2, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void RenderText(RenderTreeBuilder builder, int sequence, string cssClass, string text, bool inline = false)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        // Sequence 1 is skipped when inline is false. This is allowed because sequence numbers
        // only have to increase within a region, not be contiguous.
        if (inline)
            builder.AddComponentParameter(1, "Inline", true);
        builder.AddComponentParameter(2, "Class", cssClass);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
