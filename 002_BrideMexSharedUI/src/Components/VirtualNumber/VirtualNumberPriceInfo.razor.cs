/*
 * Fetches and shows a price quote for the virtual numbers the parent selected, with one month
 * period per number, and builds its markup by hand in BuildRenderTree. On init and after every
 * period change, GetPriceInfoAsync turns SelectedMobileNumberIds and the stored periods into one
 * request and sends it through the parent's GetPriceInfo delegate. A successful quote replaces
 * _priceInfo and echoes the priced months back through SelectedMobileNumberMonthsChanged. Error
 * codes 11995102 and 11995103 go to ShowUnavailableNumberMessage, other failures go to the alert,
 * and an exception swaps the whole grid for a retry panel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.VirtualNumber
{
    public class VirtualNumberPriceInfo : ComponentBase
    {
        /// <summary>
        /// Order here sets the order of DidList in the request; a duplicate id gets one dictionary
        /// entry but appears twice in DidList.
        /// </summary>
        [Parameter] public List<long> SelectedMobileNumberIds { get; set; } = [];
        /// <summary>
        /// Month period per number id. Entries persist across re-quotes so a user's choice
        /// survives, and RenderPriceDetails looks up every returned DidId here, so each id in a
        /// response must have an entry.
        /// </summary>
        private Dictionary<long, int> _selectedMonthPeriods = new();
        /// <summary>
        /// Set only in the catch block of GetPriceInfoAsync and cleared only by the retry callback.
        /// </summary>
        private bool _unknownError;

        [Parameter]
        public EventCallback BackButtonMethod { get; set; }


        [Parameter]
        public EventCallback OnNext { get; set; }


        /// <summary>
        /// Invoked without a null check, so the parent must supply it before initialisation; an
        /// exception it throws lands in the catch block.
        /// </summary>
        [Parameter] public Func<DidNumberPriceDetailsRequestDto, Task<ApiResponseBase<DidNumberPriceDetailsResultDto>>>
            GetPriceInfo { get; set; }

        /// <summary>
        /// Receives the exact DidList that was priced, only after a successful quote.
        /// </summary>
        [Parameter] public EventCallback<List<DidNumberPriceInfoRequestItemDto>> SelectedMobileNumberMonthsChanged
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the error's Values for the two codes routed to it; _error stays empty in that case,
        /// so no alert shows.
        /// </summary>
        [Parameter] public Func<IDictionary<string, string>, Task> ShowUnavailableNumberMessage { get; set; }

        [Parameter] public bool IsLoaded { get; set; }

        /// <summary>
        /// A Code of 0 means no error: the alert is shown only for a nonzero Code.
        /// </summary>
        private Error _error = new();
        /// <summary>
        /// Starts empty, so the first request sends the DTO's default currency; later requests send
        /// the currency the previous quote returned.
        /// </summary>
        private DidNumberPriceDetailsResultDto _priceInfo = new();

        [Inject] private IBaseInfoServices BaseInfo { get; set; }
        [Inject] private ILogger<VirtualNumberPriceInfo> Logger { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // GetPriceInfoAsync sets IsLoaded on every path, its exception path included.
            await GetPriceInfoAsync();
        }

        private async Task GetPriceInfoAsync()
        {
            // Clears the previous alert so a successful re-quote hides it.
            _error = new ();
            try
            {
                // The loading wrapper hides the content while the request is in flight. On an
                // exception IsLoaded is reset in the catch block so the retry panel shows.
                IsLoaded = false;
                var request = new DidNumberPriceDetailsRequestDto
                {
                    Currency = _priceInfo.Currency,
                    DidList = [],
                };
                foreach (var numberId in SelectedMobileNumberIds)
                {
                    // New ids default to 3 months while existing choices are kept. Example: ids
                    // [5, 7] after the user picked 12 for id 7 give DidList {5: 3, 7: 12}.
                    _selectedMonthPeriods.TryAdd(numberId, 3);
                    request.DidList.Add(new DidNumberPriceInfoRequestItemDto
                    {
                        DidId = numberId,
                        Month = _selectedMonthPeriods[numberId]
                    });
                }
                var res = await GetPriceInfo.Invoke(request);
                if (res.Success)
                {
                    // Only a success replaces the quote; on a failure the previous prices stay on
                    // screen under the alert.
                    _priceInfo = res.Data;
                    await SelectedMobileNumberMonthsChanged.InvokeAsync(request.DidList);
                }
                else
                {
                    switch (res.Error.Code)
                    {
                        case 11995102 or 11995103:
                            await ShowUnavailableNumberMessage(res.Error.Values);
                            break;
                        default:
                            _error = res.Error;
                            break;
                    }
                }
                // Reached on success and on a handled failure alike, so the grid is shown again in
                // both cases.
                IsLoaded = true;
            }
            catch (Exception e)
            {
                // _unknownError replaces the grid with a retry panel. OnRetry clears the flag
                // and requests a new quote.
                _unknownError = true;
                IsLoaded = true;
                Logger.LogError(e, "Error in getting price info in virtual number price info component");
            }
        }

        /// <summary>
        /// Forwards to the parent without checking the quote or _error.
        /// </summary>
        private async Task Next()
        {
            await OnNext.InvokeAsync();
        }

        /// <summary>
        /// The new month is stored before the re-quote so the request carries it; the quote
        /// replaces the old prices only if it succeeds.
        /// </summary>
        private async Task PeriodChanged(DidNumberPriceInfoRequestItemDto item)
        {
            _selectedMonthPeriods[item.DidId] = item.Month;
            await GetPriceInfoAsync();
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        /// the content is passed to LoadingWrapper as a RenderFragment, which it gates on IsLoaded.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "virtual-number__period-container");
            builder.OpenComponent<LoadingWrapper>(2);
            builder.AddComponentParameter(3, "IsLoaded", IsLoaded);
            builder.AddComponentParameter(4, "Class", "virtual-number__price-info-loading");
            builder.AddAttribute(5, "ContentWrapper", (RenderFragment)RenderContent);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            // The retry panel replaces the grid entirely, so no stale prices or buttons are shown
            // after an exception.
            if (_unknownError)
            {
                builder.OpenComponent<UnknownError>(6);
                // The flag is cleared before the request; GetPriceInfoAsync sets IsLoaded to
                // false, so the loading state shows while the retry runs.
                builder.AddComponentParameter(7, "OnRetry", EventCallback.Factory.Create(this, async () => { _unknownError = false; await GetPriceInfoAsync(); }));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<MudGrid>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)RenderGrid);
            builder.CloseComponent();
        }

        /// <summary>
        /// Three full-width rows: the title, the error alert and the price details with the totals
        /// and buttons.
        /// </summary>
        private void RenderGrid(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(10);
            builder.AddComponentParameter(11, "xs", 12);
            builder.AddComponentParameter(12, "Class", "d-flex justify-start pa-0");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)RenderTitle);
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(26);
            builder.AddComponentParameter(27, "xs", 12);
            builder.AddComponentParameter(28, "Class", "pa-0");
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(alert =>
            {
                alert.OpenComponent<AlertMessage>(30);
                // The alert is always rendered and only its Show value changes, so its frame stays
                // in place between renders.
                alert.AddComponentParameter(31, "Show", _error.Code != 0);
                alert.AddComponentParameter(32, "Error", _error);
                alert.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(34);
            builder.AddComponentParameter(35, "xs", 12);
            builder.AddComponentParameter(36, "Class", "mt-4");
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(inner =>
            {
                inner.OpenComponent<MudGrid>(38);
                inner.AddAttribute(39, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(40);
                    grid.AddComponentParameter(41, "xs", 12);
                    grid.AddComponentParameter(42, "Class", "pa-0 pr-6");
                    grid.AddAttribute(43, "ChildContent", (RenderFragment)RenderPriceDetails);
                    grid.CloseComponent();
                }));
                inner.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(14);
            builder.AddComponentParameter(15, "Inline", true);
            builder.AddComponentParameter(16, "Class", "typo__500--18 color-neutral--900 mr-1");
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, VirtualNumberResource.PeriodTitle)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(20);
            builder.AddComponentParameter(21, "Inline", true);
            builder.AddComponentParameter(22, "Class", "typo__500--18 color-neutral--600");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, VirtualNumberResource.ChooseYourPreferedPeriod)));
            builder.CloseComponent();
        }

        private void RenderPriceDetails(RenderTreeBuilder builder)
        {
            // Rows come from the returned items, not from SelectedMobileNumberIds, so a number
            // missing from the response gets no row.
            foreach (var item in _priceInfo.Items)
            {
                builder.OpenComponent<VirtualNumberPriceInfoDetail>(44);
                // Shows the locally stored period rather than one from the response, so the
                // control reflects the user's last choice.
                builder.AddComponentParameter(45, "Period", _selectedMonthPeriods[item.DidId]);
                builder.AddComponentParameter(46, "PriceInfo", item);
                // Every row shares the same handler; it tells numbers apart by the DidId in the
                // item it reports.
                builder.AddComponentParameter(47, "PeriodChanged", EventCallback.Factory.Create<DidNumberPriceInfoRequestItemDto>(this, PeriodChanged));
                builder.CloseComponent();
            }

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "d-flex justify-space-between mt-6");
            builder.OpenComponent<MudText>(50);
            builder.AddComponentParameter(51, "Class", "typo__400--20 color-neutral--500");
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(text => text.AddContent(53, CloudSimCardResource.TotalCheckout)));
            builder.CloseComponent();
            builder.OpenComponent<MudText>(55);
            builder.AddComponentParameter(56, "Class", "typo__700--20 color-neutral--900 virtual-number__price-total-checkout");
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(text =>
                text.AddContent(58, CurrencyUtil.ToFormattedString(_priceInfo.TotalPrice, _priceInfo.Currency, BaseInfo.UserCulture, true))));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "d-flex justify-space-between mt-8");
            builder.OpenComponent<MudButton>(62);
            // Wraps the parent's parameterless callback so it can serve as a click handler; the
            // MouseEventArgs are discarded.
            builder.AddComponentParameter(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackButtonMethod));
            builder.AddComponentParameter(64, "Variant", Variant.Filled);
            builder.AddComponentParameter(65, "DropShadow", false);
            builder.AddComponentParameter(66, "Class", "virtual-number__back-btn typo__700--18 color-neutral--700");
            builder.AddAttribute(67, "ChildContent", (RenderFragment)(text => text.AddContent(68, CloudSimCardResource.Back)));
            builder.CloseComponent();
            builder.OpenComponent<MudButton>(70);
            // Payment button; it only raises OnNext through Next.
            builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Next));
            builder.AddComponentParameter(72, "Variant", Variant.Filled);
            builder.AddComponentParameter(73, "DropShadow", false);
            builder.AddComponentParameter(74, "Color", Color.Primary);
            builder.AddComponentParameter(75, "Class", "virtual-number__payment-btn typo__700--18");
            builder.AddAttribute(76, "ChildContent", (RenderFragment)(text => text.AddContent(77, CloudSimCardResource.Payment)));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
