/*
 * Lets a user pick cloud SIM mobile numbers from a server-paged, filterable table and passes the
 * picked list to the parent through OnNext. On initialization it loads the carrier summary into a
 * country-to-carriers map, builds the country and carrier filter options from that map, and then
 * reads the most numbers allowed in one order. The table fetches rows through ReloadServerData
 * using the shared Filter, which the filter handlers change before a reload. Row clicks toggle
 * items in SelectedMobileNumbers up to that limit. Failures from the parent-supplied delegates are
 * stored in _error or flagged through _unknownError instead of being thrown.
 */
using Blazor.Analytics;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using MudBlazor;

using RESTCountries.NET.Models;

using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.SharedUI.Components.Common.TableFilters;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Services;

namespace BrideMex.SharedUI.Components.CloudSimCard
{
    public partial class CloudSimCardMobileNumbers
    {
        /// <summary>
        /// Toggled by OnRowClick and sent back through OnNext; items are matched by Id, not by
        /// reference.
        /// </summary>
        [Parameter]
        public List<GetCloudSimCardsResult> SelectedMobileNumbers { get; set; } = new();
        [Parameter]
        public Func<GetCloudSimCardsRequest, Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>>> GetCloudSimCards { get; set; }
        [Parameter]
        public EventCallback<List<GetCloudSimCardsResult>> OnNext { get; set; }
        [Parameter]
        public Func<bool, Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>>> GetCarrierSummary { get; set; }
        [Parameter]
        public RenderFragment? ChildContent { get; set; }
        [Parameter]
        public Func<Task<ApiResponseBase<GetSharedSimActivationInfoResult>>> GetSharedSimActivationInfo { get; set; }
        [Inject]
        private IBaseInfoServices BaseInfoServices { get; set; }
        [Inject]
        private ILogger<CloudSimCardMobileNumbers> Logger { get; set; }
        [Inject]
        private HttpClientService HttpClientService { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        [Inject]
        private IAnalytics Analytics { get; set; }

        /// <summary>
        /// Shared request state that ReloadServerData sends unchanged; the page size of 5 is also
        /// the divisor for _tablePagesCount.
        /// </summary>
        private GetCloudSimCardsRequest Filter { get; set; } = new GetCloudSimCardsRequest
        {
            PageSize = 5,
        };
        /// <summary>
        /// Keys are two-letter country codes compared with Cca2; values are carrier names in the
        /// order the summary returned them, with no de-duplication.
        /// </summary>
        private Dictionary<string, List<string>> _availableCountryAndCarriers = new();
        private Error _error = new();
        private MudTable<GetCloudSimCardsResult> _table;
        private bool _isTableLoading = true;
        private int _tablePagesCount = 0;
        private List<CheckboxTableFilterModel> _availableCountries = new();
        private List<CheckboxTableFilterModel> _availableCarriers = new();
        private bool _isClearFiltersBtnDisabled = true;
        private bool _unknownError;
        /// <summary>
        /// Stays 0 until GetSimActivationInfo succeeds; at 0 every unselected item counts as over
        /// the limit, so nothing can be selected.
        /// </summary>
        private int _maximumInOrderCount = 0;


        /// <summary>
        /// The map must be loaded before the two Set methods run, because both build their options
        /// from it.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await GetAvailableCountryAndCarriers();
            SetAvailableCountries();
            SetAvailableCarriers();
            await GetSimActivationInfo();
        }

        /// <summary>
        /// Server-data callback for the MudTable. The table state and token are not read; paging
        /// comes from Filter. On failure it returns an empty TableData, so the table shows no rows.
        /// </summary>
        private async Task<TableData<GetCloudSimCardsResult>> ReloadServerData(TableState state, CancellationToken cancellationToken)
        {
            TableData<GetCloudSimCardsResult> result = new TableData<GetCloudSimCardsResult>
            {
                Items = new List<GetCloudSimCardsResult>(),
                TotalItems = 0
            };

            _error = new Error();

            _isTableLoading = true;
            // The button is enabled only when a country, carrier or number filter is set.
            _isClearFiltersBtnDisabled = !CheckHasFilters();

            // Renders now so the loading state shows while the request runs.
            StateHasChanged();

            try
            {
                await Analytics.TrackEvent("Web_PurchaseCloudSimCard_GetMobileNumbers");
                // Filter.Number must be non-null here. All leading plus signs are removed, so
                // "+5215" is sent as "5215".
                if (Filter.Number.StartsWith('+'))
                {
                    Filter.Number = Filter.Number.TrimStart('+');
                }
                var response = await GetCloudSimCards(Filter);

                if (response.Success)
                {
                    // Example: Total 12 with PageSize 5 gives Ceiling(2.4) = 3 pages.
                    _tablePagesCount = (int)Math.Ceiling((decimal)response.Data.Meta.Total / Filter.PageSize);
                    result = new TableData<GetCloudSimCardsResult>
                    {
                        Items = response.Data.Items,
                        TotalItems = response.Data.Meta.Total
                    };
                }
                else
                {
                    // Only the server's error is kept; the rows stay empty.
                    _error = response.Error;
                }
            }
            catch (Exception ex)
            {
                // The flag is set, but _error keeps the fresh instance created above.
                _unknownError = true;
                Logger.LogError(ex, "Error in cloud sim card mobile numbers");
            }

            _isTableLoading = false;
            StateHasChanged();
            return result;
        }

        private void OnRowClick(GetCloudSimCardsResult item)
        {
            // Once the limit is reached, clicks on unselected items are ignored, but selected
            // items can still be removed. Example: with a limit of 3 and 3 selected, clicking a
            // fourth does nothing, while clicking one of the three removes it.
            if (SelectedMobileNumbers.Count >= _maximumInOrderCount && SelectedMobileNumbers.All(x => x.Id != item.Id))
            {
                return;
            }

            if (SelectedMobileNumbers.Any(x => x.Id == item.Id))
            {
                // Removal builds a new list rather than removing from the existing one.
                SelectedMobileNumbers = SelectedMobileNumbers.Where(x => x.Id != item.Id).ToList();
                return;
            }

            SelectedMobileNumbers.Add(item);
        }

        /// <summary>
        /// Only the table reloads; the country and carrier options keep the values loaded at
        /// initialization.
        /// </summary>
        private void OriginalCurrencyChanged(bool value)
        {
            Filter.OriginalCurrency = value;
            _table.ReloadServerData();
        }

        private string IsTableRowSelected(GetCloudSimCardsResult item, int index)
        {
            // Matching is by Id, so a selected item stays highlighted even after a reload fetches
            // new objects.
            return SelectedMobileNumbers.Any(x => x.Id == item.Id)
                ? "selected" : string.Empty;
        }

        /// <summary>
        /// Goes back to page 1 so the narrowed result is not read from a page beyond its end.
        /// </summary>
        private void SelectedCountriesChanged(List<string> selectedCountries)
        {
            Filter.Country = selectedCountries.ToList();
            Filter.PageNumber = 1;
            SetAvailableCarriers();
        }

        private void SetAvailableCountries()
        {
            // Offers only the countries that appear in the carrier summary, in the order
            // CountryUtil.GetAll returns them.
            _availableCountries = CountryUtil.GetAll()
                                            .Where(c => _availableCountryAndCarriers.Keys.Contains(c.Cca2))
                                            .Select(c => new CheckboxTableFilterModel
                                            {
                                                Value = c.Cca2,
                                                Text = c.Name.Common,
                                                ImageUrl = c.Flag.Svg
                                            }).ToList();
        }

        private async Task GetAvailableCountryAndCarriers()
        {
            try
            {
                var response = await GetCarrierSummary(Filter.OriginalCurrency);
                if (response.Success)
                {
                    // Groups summary rows by country; for example, rows (MX,A), (MX,B), (US,C)
                    // become {MX:[A,B], US:[C]}.
                    _availableCountryAndCarriers = response.Data.Items.Select(i => new
                    {
                        i.Country,
                        i.Carrier
                    }).GroupBy(x => x.Country, x => x.Carrier)
                        .ToDictionary(g => g.Key, g => g.Select(x => x).ToList());
                }
                else
                {
                    _error = response.Error;
                }
            }
            catch (Exception e)
            {
                _unknownError = true;
                Logger.LogError(e, "Error in cloud sim card get available country and carriers");
            }
        }

        /// <summary>
        /// With no country chosen, both the carrier options and the carrier filter are emptied.
        /// </summary>
        private void SetAvailableCarriers()
        {
            if (!Filter.Country.Any())
            {
                Filter.Carrier = new List<string>();
                _availableCarriers = new List<CheckboxTableFilterModel>();
                return;
            }

            _availableCarriers = _availableCountryAndCarriers
                .Where(d => Filter.Country.Contains(d.Key))
                .SelectMany(d => d.Value)
                .Select(c => new CheckboxTableFilterModel
                {
                    Value = c,
                    Text = c,
                }).ToList();


            // Keeps only the chosen carriers still offered for the chosen countries; for example,
            // chosen [A,C] with offered [A,B] becomes [A]. A carrier offered under two selected
            // countries appears twice.
            Filter.Carrier = _availableCarriers.Where(c => Filter.Carrier.Contains(c.Value))
                                                .Select(c => c.Value).ToList();
        }

        private bool CheckHasFilters()
        {
            return Filter.Country.Any()
                || Filter.Carrier.Any()
                || !string.IsNullOrWhiteSpace(Filter.Number);
        }

        /// <summary>
        /// Emptying Country first lets SetAvailableCarriers clear the carrier filter too.
        /// </summary>
        private async Task ClearFilters()
        {
            Filter.Country = new List<string>();
            SetAvailableCarriers();
            Filter.Number = string.Empty;
            await _table.ReloadServerData();
        }

        /// <summary>
        /// The callback is started but not awaited.
        /// </summary>
        private void Next()
        {
            OnNext.InvokeAsync(SelectedMobileNumbers);
        }

        /// <summary>
        /// Joins the base address, the StaticsPath setting and the logo path without its leading
        /// slashes; for example, base B, setting S and logo "/x.png" give B + S + "/x.png".
        /// </summary>
        private string GetCarrierImagePath(string logo)
        {
            return HttpClientService.GetBaseAddress() + Configuration["StaticsPath"] + "/" + logo.TrimStart('/');
        }

        private async Task GetSimActivationInfo()
        {
            try
            {
                var response = await GetSharedSimActivationInfo();

                if (response.Success)
                {
                    // This becomes the limit used by OnRowClick and IsSelectedItemsHitLimit.
                    _maximumInOrderCount = response.Data.MaximumInOrderCount;
                }
                else
                {
                    _error = response.Error;
                }
            }
            catch (Exception e)
            {
                _unknownError = true;
                Logger.LogError(e, "Error in cloud sim card get shared sim activation info");
            }
        }

        /// <summary>
        /// Same test as OnRowClick's first guard: true only when the limit is reached and id is not
        /// already selected.
        /// </summary>
        private bool IsSelectedItemsHitLimit(Guid id)
        {
            return SelectedMobileNumbers.Count >= _maximumInOrderCount && SelectedMobileNumbers.All(x => x.Id != id);
        }
    }
}
