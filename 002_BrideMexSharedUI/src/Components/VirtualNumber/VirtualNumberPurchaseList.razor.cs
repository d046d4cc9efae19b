/*
 * A Blazor component, with its render tree built by hand, that pages through virtual numbers
 * supplied by a server callback. It filters them by one country, that country's areas and SMS
 * support, and lets the user pick rows up to a per-order maximum before handing the picks to
 * OnNext. Initialization loads the per-order limit first and then the country list, and changing
 * the country fetches areas for that country. MudTable calls ReloadServerData, which copies the
 * filter state into the shared Filter object before each fetch. Failed responses fill _error for
 * the alert, while exceptions set _unknownError, which swaps the whole view for a retry component
 * that reruns initialization.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using RESTCountries.NET.Models;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.SharedUI.Components.Common.TableFilters;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.VirtualNumber;

public partial class VirtualNumberPurchaseList : ComponentBase
{
    #region BlazorParamMethods

    /// <summary>
    /// Called with the shared Filter object on every table load. The response's Meta.Total sets
    /// both the table's item count and the page count.
    /// </summary>
    [Parameter]
    public required Func<DidNumbersRequestDto, Task<ApiResponseBase<MetaResponse<DidNumbersResultDto>>>>
        GetVirtualNumbers { get; set; }

    /// <summary>
    /// Copied into Filter.OriginalCurrency at the start of every table load.
    /// OriginalCurrencyHasChanged updates it and notifies the parent.
    /// </summary>
    [Parameter] public bool IsOriginalCurrency { get; set; }

    [Parameter] public EventCallback<bool?> IsOriginalCurrencyChanged { get; set; }

    /// <summary>
    /// The rows picked so far, always compared by Id. OnRowClick adds to this list in place but
    /// replaces it with a new list on removal, and the phone input child can replace it through
    /// ItemsChanged.
    /// </summary>
    [Parameter] public List<DidNumbersResultDto> SelectedMobileNumbers { get; set; } = [];

    /// <summary>
    /// Holds Cca2 codes, because those are the Value of each country filter item. Only the first
    /// entry is sent to GetAreas, and the country filter is rendered single-select.
    /// </summary>
    [Parameter] public List<string> SelectedCountries { get; set; } = [];

    [Parameter] public List<string> SelectedAreas { get; set; } = [];

    [Parameter]
    public EventCallback<List<DidNumbersResultDto>> OnNext { get; set; }

    /// <summary>
    /// Must return two-letter country codes. GetAvailableCountries keeps only the CountryUtil
    /// countries whose Cca2 appears in this list.
    /// </summary>
    [Parameter]
    public required Func<Task<ApiResponseBase<List<string>>>> GetCountries { get; set; }

    /// <summary>
    /// Receives the first selected country code and returns area names, which serve as both the
    /// value and the text of each area filter item.
    /// </summary>
    [Parameter]
    public required Func<string, Task<ApiResponseBase<List<string>>>> GetAreas { get; set; }

    /// <summary>
    /// Supplies MaximumDidNumberPerOrder, which caps how many rows the user can select.
    /// </summary>
    [Parameter] public required Func<Task<ApiResponseBase<GetDidInformationResultDto>>> GetOptions { get; set; }

    #endregion

    /// <summary>
    /// Nullable, so every log call uses the null-conditional operator.
    /// </summary>
    [Inject] private ILogger<VirtualNumberPurchaseList>? Logger { get; set; }
    [Inject] private IBaseInfoServices BaseInfoServices { get; set; } = default!;

    #region Props

    /// <summary>
    /// Replaced with a fresh Error at the start of each table load. It is shown by the alert
    /// whenever its Code is non-zero.
    /// </summary>
    private Error _error = new();

    /// <summary>
    /// When true, BuildRenderTree renders only the UnknownError component. Its retry callback
    /// clears this flag before rerunning initialization.
    /// </summary>
    private bool _unknownError;

    /// <summary>
    /// Assigned by the component reference capture in BuildTable, so it is usable only once the
    /// table has rendered. The filters, ClearFilters and the currency checkbox all reload the table
    /// through it.
    /// </summary>
    private MudTable<DidNumbersResultDto> _table = null!;
    private List<CheckboxTableFilterModel> _availableCountries = [];
    private List<CheckboxTableFilterModel> _availableAreas = [];
    /// <summary>
    /// The SMS filter's selection. Only its first element is sent as Filter.SmsSupport, and an
    /// empty list sends null.
    /// </summary>
    private List<SmsSupportType> _smsSupportType = [];
    /// <summary>
    /// Recomputed from CheckHasFilters at the start of each table load, so it reflects the filters
    /// of the most recent load rather than unsaved selections.
    /// </summary>
    private bool _isClearFiltersBtnDisabled;
    private bool _isTableLoading;
    /// <summary>
    /// Computed from the server total as ceil(total / PageSize); for example, 12 results at 5 per
    /// page gives ceil(2.4) = 3 pages.
    /// </summary>
    private int _tablePagesCount;

    /// <summary>
    /// Shared request object that is mutated before every fetch. PageNumber is treated as 1-based:
    /// the pager receives it unchanged, while MudTable's CurrentPage receives PageNumber - 1.
    /// </summary>
    private DidNumbersRequestDto Filter { get; set; } = new()
    {
        PageSize = 5,
    };

    /// <summary>
    /// Stays 0 until GetOptions succeeds. With 0, Count &gt;= 0 is always true, so every row not
    /// already selected is refused and disabled.
    /// </summary>
    private int _maximumDidNumberPerOrder;

    #endregion

    #region LifeCycle

    /// <summary>
    /// Loads the limit before the countries, and the retry button in BuildRenderTree calls this
    /// method again. It does not load the table, because MudTable calls ReloadServerData itself.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetDidInformation();
        await GetAvailableCountries();
    }

    #endregion

    #region PrivateMethods

    #region SelectMethods

    /// <summary>
    /// Resets paging to the first page and reloads the area list, which also clears the selected
    /// areas. The table reload itself comes from the filter's ReloadTable action, not from here.
    /// </summary>
    protected async Task SelectedCountriesChanged(List<string> selectedCountries)
    {
        SelectedCountries = selectedCountries;
        Filter.PageNumber = 1;
        await GetAvailableAreas();
    }

    /// <summary>
    /// Only stores the areas and resets to page 1. The fetch happens when the area filter invokes
    /// its ReloadTable action.
    /// </summary>
    private void SelectedAreasChanged(List<string> selectedAreas)
    {
        SelectedAreas = selectedAreas;
        Filter.PageNumber = 1;
    }

    #endregion

    #region TableMethod

    /// <summary>
    /// MudTable's ServerData callback. The result starts empty, so any failure renders the
    /// no-records content. Paging comes from Filter.PageNumber, which the custom pager sets.
    /// StateHasChanged runs before the await so the loading bar and the clear-filters state appear
    /// while the request is in flight.
    /// </summary>
    private async Task<TableData<DidNumbersResultDto>> ReloadServerData(
        TableState state, CancellationToken cancellationToken)
    {
        var result = new TableData<DidNumbersResultDto>
            { Items = [], TotalItems = 0 };
        _error = new Error();
        _isTableLoading = true;
        _isClearFiltersBtnDisabled = !CheckHasFilters();
        StateHasChanged();

        try
        {
            Filter.OriginalCurrency = IsOriginalCurrency;
            Filter.Country = SelectedCountries;
            Filter.Area = SelectedAreas;
            // Only a single SMS support value is filtered on; with nothing selected, null is sent.
            Filter.SmsSupport = _smsSupportType.Any() ? _smsSupportType.First() : null;

            var response = await GetVirtualNumbers(Filter);

            if (response.Success)
            {
                // The decimal cast keeps the fraction so that Ceiling rounds up. Integer division
                // would turn 12 / 5 into 2 and hide the last partial page.
                _tablePagesCount =
                    (int)Math.Ceiling(response.Data.Meta.Total / (decimal)Filter.PageSize);

                result = new TableData<DidNumbersResultDto>
                    { Items = response.Data.Items, TotalItems = response.Data.Meta.Total };
            }
            else
            {
                // A non-success response keeps the empty result and shows the returned error in
                // the alert.
                _error = response.Error;
            }
        }
        catch (Exception e)
        {
            // An exception replaces the entire component with the retry view on the next render.
            _unknownError = true;
            Logger?.LogError(e, "Error in virtual numbers list");
        }

        // The catch does not rethrow, so the loading flag is cleared after success, failure and
        // exceptions alike.
        _isTableLoading = false;
        StateHasChanged();

        return result;
    }

    /// <summary>
    /// True when any country, area or SMS type is selected; it drives whether the clear-filters
    /// button is enabled.
    /// </summary>
    private bool CheckHasFilters()
    {
        return SelectedCountries.Any()
               || SelectedAreas.Any()
               || _smsSupportType.Any();
    }

    /// <summary>
    /// Clearing the country first and calling GetAvailableAreas empties both the area options and
    /// SelectedAreas. The SMS list is then emptied before the reload, so the reload sends an
    /// unfiltered request and re-enables nothing.
    /// </summary>
    private async Task ClearFilters()
    {
        SelectedCountries = [];
        await GetAvailableAreas();

        _smsSupportType = [];

        await _table.ReloadServerData();
    }

    private string IsTableRowSelected(DidNumbersResultDto item, int index)
    {
        // Matching is by Id, like the other comparisons here, so a row fetched again after paging
        // stays highlighted.
        var isSelected = SelectedMobileNumbers.Any(x => x.Id == item.Id);

        // Returns the CSS class that MudTable applies to the row through RowClassFunc.
        return !isSelected ? string.Empty : "selected";
    }

    /// <summary>
    /// Toggles the item in the selection. At the limit, clicking a row that is not selected does
    /// nothing, but selected rows can still be removed. For example, with a limit of 3 and 3 rows
    /// picked, clicking a fourth row returns early, while clicking one of the three drops the count
    /// to 2.
    /// </summary>
    private void OnRowClick(DidNumbersResultDto item)
    {
        if (SelectedMobileNumbers.Count >= _maximumDidNumberPerOrder
            && SelectedMobileNumbers.All(x => x.Id != item.Id))
            return;

        if (SelectedMobileNumbers.Any(x => x.Id == item.Id))
            SelectedMobileNumbers =
                SelectedMobileNumbers.Where(x => x.Id != item.Id).ToList();
        else
            SelectedMobileNumbers.Add(item);
    }

    #endregion

    #region NavigationMethod

    /// <summary>
    /// Passed to the phone input child as a plain Action, which hands the current selection to the
    /// parent's OnNext.
    /// </summary>
    private void Next()
    {
        OnNext.InvokeAsync(SelectedMobileNumbers);
    }

    #endregion

    #region Events

    /// <summary>
    /// Updates the local value before reloading, so ReloadServerData copies the new value into
    /// Filter.OriginalCurrency.
    /// </summary>
    private void OriginalCurrencyHasChanged(bool tValue)
    {
        IsOriginalCurrency = tValue;
        IsOriginalCurrencyChanged.InvokeAsync(IsOriginalCurrency);
        _table.ReloadServerData();
    }

    #endregion

    #region ServerMethod

    /// <summary>
    /// The order of the result follows CountryUtil.GetAll rather than the server list. Codes that
    /// CountryUtil does not know are dropped, and each kept entry carries its common name and SVG
    /// flag URL.
    /// </summary>
    private async Task GetAvailableCountries()
    {
        try
        {
            var response = await GetCountries();
            if (response.Success)
            {
                // Value is the Cca2 code, so SelectedCountries and the GetAreas argument are
                // two-letter codes.
                _availableCountries = CountryUtil.GetAll()
                    .Where(c => response.Data.Contains(c.Cca2))
                    .Select(c => new CheckboxTableFilterModel
                    {
                        Value = c.Cca2,
                        Text = c.Name.Common,
                        ImageUrl = c.Flag.Svg
                    })
                    .ToList();
            }
            else
            {
                _error = response.Error;
            }
        }
        catch (Exception e)
        {
            _unknownError = true;
            Logger?.LogError(e, "Error in getting available countries list");
        }
    }

    /// <summary>
    /// Both area lists are cleared before anything else, so the areas stay empty when no country is
    /// selected, when the call fails or when it throws.
    /// </summary>
    private async Task GetAvailableAreas()
    {
        try
        {
            SelectedAreas = [];
            _availableAreas = [];

            if (!SelectedCountries.Any())
                return;
            // Only the first selected country is queried, which matches the single-select country
            // filter.
            var response = await GetAreas(SelectedCountries.First());
            if (response.Success)
            {
                _availableAreas = response.Data.Select(c => new CheckboxTableFilterModel
                {
                    Value = c,
                    Text = c
                }).ToList();
            }
            else
            {
                _error = response.Error;
            }
        }
        catch (Exception e)
        {
            _unknownError = true;
            Logger?.LogError(e, "Error in getting available areas list");
        }
    }

    /// <summary>
    /// Applies the same test as the guard in OnRowClick. It disables the row's checkbox and sets a
    /// not-allowed cursor on rows that cannot be added.
    /// </summary>
    private bool IsSelectedItemsHitLimit(long id)
    {
        return SelectedMobileNumbers.Count >= _maximumDidNumberPerOrder && SelectedMobileNumbers.All(x => x.Id != id);
    }

    /// <summary>
    /// Sets the limit that OnRowClick, the row styling and the phone input's MaxCount all read.
    /// StateHasChanged runs afterwards so those parts re-render with the loaded value.
    /// </summary>
    private async Task GetDidInformation()
    {
        try
        {
            var response = await GetOptions();
            if (response.Success)
            {
                _maximumDidNumberPerOrder = response.Data.MaximumDidNumberPerOrder;
            }
            else
            {
                _error = response.Error;
            }
        }
        catch (Exception e)
        {
            _unknownError = true;
            Logger?.LogError(e, "Error in getting DID options");
        }

        StateHasChanged();
    }

    #endregion

    #endregion

    #region Render

    /// <summary>
    /// Raw SVG path markup passed as the Icon of the country filter; the area and SMS constants
    /// below are used the same way.
    /// </summary>
    private const string CountryIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12.36 6l.4 2H18v6h-3.36l-.4-2H7V6h5.36M14 4H5v17h2v-7h5.6l.4 2h7V6h-5.6L14 4z\"/>";

    private const string AreaIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 2C8.13 2 5 5.13 5 9c0 5.25 7 13 7 13s7-7.75 7-13c0-3.87-3.13-7-7-7zM7 9c0-2.76 2.24-5 5-5s5 2.24 5 5c0 2.88-2.88 7.19-5 9.88C9.92 16.21 7 11.85 7 9z\"/><circle cx=\"12\" cy=\"9\" r=\"2.5\"/>";

    private const string SmsIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 2H4c-1.1 0-2 .9-2 2v18l4-4h14c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zm0 14H5.17L4 17.17V4h16v12zM7 9h2v2H7zm8 0h2v2h-2zm-4 0h2v2h-2z\"/>";

    private const string ClearFiltersIcon =
        "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M7.3077 20.5C6.80257 20.5 6.375 20.325 6.025 19.975C5.675 19.625 5.5 19.1974 5.5 18.6923V5.99999H5.25C5.03718 5.99999 4.85898 5.9282 4.7154 5.78462C4.5718 5.64103 4.5 5.46283 4.5 5.25002C4.5 5.0372 4.5718 4.859 4.7154 4.71542C4.85898 4.57182 5.03718 4.50002 5.25 4.50002H8.99997C8.99997 4.24875 9.08779 4.0385 9.26342 3.86927C9.43907 3.70003 9.65254 3.61542 9.90382 3.61542H14.0961C14.3474 3.61542 14.5609 3.70003 14.7365 3.86927C14.9122 4.0385 15 4.24875 15 4.50002H18.75C18.9628 4.50002 19.141 4.57182 19.2845 4.71542C19.4281 4.859 19.5 5.0372 19.5 5.25002C19.5 5.46283 19.4281 5.64103 19.2845 5.78462C19.141 5.9282 18.9628 5.99999 18.75 5.99999H18.5V18.6923C18.5 19.1974 18.325 19.625 17.975 19.975C17.625 20.325 17.1974 20.5 16.6922 20.5H7.3077ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H16.6922C16.782 19 16.8557 18.9711 16.9134 18.9134C16.9711 18.8557 17 18.782 17 18.6923V5.99999H6.99997ZM9.40385 16.25C9.40385 16.4628 9.47564 16.641 9.61922 16.7846C9.76281 16.9282 9.94101 17 10.1538 17C10.3666 17 10.5448 16.9282 10.6884 16.7846C10.832 16.641 10.9038 16.4628 10.9038 16.25V8.74997C10.9038 8.53715 10.832 8.35895 10.6884 8.21537C10.5448 8.07178 10.3666 7.99999 10.1538 7.99999C9.94101 7.99999 9.76281 8.07178 9.61922 8.21537C9.47564 8.35895 9.40385 8.53715 9.40385 8.74997V16.25ZM13.0961 16.25C13.0961 16.4628 13.1679 16.641 13.3115 16.7846C13.4551 16.9282 13.6333 17 13.8461 17C14.0589 17 14.2371 16.9282 14.3807 16.7846C14.5243 16.641 14.5961 16.4628 14.5961 16.25V8.74997C14.5961 8.53715 14.5243 8.35895 14.3807 8.21537C14.2371 8.07178 14.0589 7.99999 13.8461 7.99999C13.6333 7.99999 13.4551 8.07178 13.3115 8.21537C13.1679 8.35895 13.0961 8.53715 13.0961 8.74997V16.25ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H6.99997V5.99999Z\"/>\n    </svg>";

    /// <summary>
    /// Rendered through MarkupString in BuildNoRecords, so it is inserted as HTML rather than
    /// escaped text.
    /// </summary>
    private const string NoRecordsImage =
        "<svg width=\"73\" height=\"72\" viewBox=\"0 0 73 72\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">\n        <circle cx=\"36.5\" cy=\"36\" r=\"36\" fill=\"#EAECF0\"/>\n        <path d=\"M20.4008 51C19.6341 51 18.9674 50.7083 18.4008 50.125C17.8341 49.5417 17.5508 48.8667 17.5508 48.1V24.65C17.5508 23.8833 17.8341 23.2083 18.4008 22.625C18.9674 22.0417 19.6341 21.75 20.4008 21.75H32.8508C33.2174 21.75 33.5841 21.8333 33.9508 22C34.3174 22.1667 34.6341 22.3833 34.9008 22.65L36.5508 24.25H52.6508C53.4174 24.25 54.0924 24.5417 54.6758 25.125C55.2591 25.7083 55.5508 26.3833 55.5508 27.15V48.1C55.5508 48.8667 55.2591 49.5417 54.6758 50.125C54.0924 50.7083 53.4174 51 52.6508 51H20.4008Z\" fill=\"#F9FAFB\"/>\n        <path d=\"M50.7075 47.042C49.0688 47.042 47.4545 46.66 45.8645 45.896C44.2738 45.132 42.8535 44.125 41.6035 42.875C40.3535 41.625 39.3465 40.2083 38.5825 38.625C37.8192 37.0417 37.4375 35.4237 37.4375 33.771C37.4375 33.535 37.5242 33.3337 37.6975 33.167C37.8708 33.0003 38.0755 32.917 38.3115 32.917H41.1035C41.3262 32.917 41.5138 32.983 41.6665 33.115C41.8192 33.2463 41.9162 33.4163 41.9575 33.625L42.4785 36.146C42.5065 36.3407 42.4962 36.5177 42.4475 36.677C42.3988 36.837 42.3122 36.9723 42.1875 37.083L40.2705 38.979C40.8678 40.0343 41.6178 41.0137 42.5205 41.917C43.4232 42.8197 44.4438 43.5973 45.5825 44.25L47.4375 42.333C47.5902 42.1803 47.7428 42.0833 47.8955 42.042C48.0482 42 48.2218 41.993 48.4165 42.021L50.8535 42.542C51.0622 42.5693 51.2325 42.6593 51.3645 42.812C51.4958 42.9653 51.5615 43.153 51.5615 43.375V46.167C51.5615 46.403 51.4782 46.6077 51.3115 46.781C51.1448 46.955 50.9435 47.042 50.7075 47.042Z\" fill=\"#EAECF0\"/>\n        </svg>";

    /// <summary>
    /// Wraps any value as a text-only RenderFragment so it can be passed as ChildContent.
    /// </summary>
    private static RenderFragment TextContent(object? content) => builder => builder.AddContent(0, content);

    /// <summary>
    /// The sequence numbers are fixed literals, and each nested fragment writes into its own
    /// builder, so the numbers only need to be unique within one builder. The unknown-error branch
    /// returns early, so nothing else renders until the user retries.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_unknownError)
        {
            builder.OpenComponent<UnknownError>(0);
            builder.AddComponentParameter(1, "OnRetry",
                EventCallback.Factory.Create(this, async () => { _unknownError = false; await OnInitializedAsync(); }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudGrid>(2);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(grid =>
        {
            BuildTitle(grid);
            BuildFilters(grid);
            BuildTable(grid);
            BuildPhoneInput(grid);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out the title across 8 of the 12 grid columns, the original-currency checkbox across
    /// the remaining 4, and the error alert at full width below them.
    /// </summary>
    private void BuildTitle(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(10);
        builder.AddComponentParameter(11, "xs", 8);
        builder.AddComponentParameter(12, "Class", "d-flex justify-start pa-0");
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(14);
            title.AddComponentParameter(15, "Inline", true);
            title.AddComponentParameter(16, "Class", "typo__500--18 color-neutral--900 mr-1");
            title.AddComponentParameter(17, "ChildContent", TextContent(VirtualNumberResource.Number));
            title.CloseComponent();
            title.AddMarkupContent(18, "\n            ");
            title.OpenComponent<MudText>(19);
            title.AddComponentParameter(20, "Inline", true);
            title.AddComponentParameter(21, "Class", "typo__500--18 color-neutral--600");
            title.AddComponentParameter(22, "ChildContent", TextContent(VirtualNumberResource.ChooseYourPreferredMobileNumber));
            title.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(23);
        builder.AddComponentParameter(24, "xs", 4);
        builder.AddComponentParameter(25, "Class", "d-flex justify-end pa-0 virtual-number__original-currency-checkbox");
        builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(currency =>
        {
            currency.OpenComponent<MudCheckBox<bool>>(27);
            currency.AddComponentParameter(28, "Label", VirtualNumberResource.OriginalCurrency);
            currency.AddComponentParameter(29, "Dense", true);
            currency.AddComponentParameter(30, "Size", Size.Small);
            currency.AddComponentParameter(31, "Class", "typo__400--16 typo__underline color-neutral--600");
            currency.AddComponentParameter(32, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, value => OriginalCurrencyHasChanged(value)));
            currency.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(33);
        builder.AddComponentParameter(34, "xs", 12);
        builder.AddComponentParameter(35, "Class", "pa-0");
        builder.AddComponentParameter(36, "ChildContent", (RenderFragment)(alert =>
        {
            alert.OpenComponent<AlertMessage>(37);
            alert.AddComponentParameter(38, "Show", _error.Code != 0);
            alert.AddComponentParameter(39, "Error", _error);
            alert.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the country, area and SMS filters in a row, followed by the clear-filters button.
    /// Their selection callbacks only update state, while each filter's ReloadTable action triggers
    /// the server fetch.
    /// </summary>
    private void BuildFilters(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(40);
        builder.AddComponentParameter(41, "xs", 12);
        builder.AddComponentParameter(42, "Class", "pa-0");
        builder.AddComponentParameter(43, "ChildContent", (RenderFragment)(filters =>
        {
            filters.OpenElement(44, "div");
            filters.AddAttribute(45, "class", "table-filter__container mt-4");

            filters.OpenElement(46, "div");
            filters.AddAttribute(47, "class", "d-flex flex-nowrap gap-1");

            filters.OpenComponent<CheckboxTableFilter>(48);
            filters.AddComponentParameter(49, "Title", VirtualNumberResource.Country);
            filters.AddComponentParameter(50, "Items", _availableCountries);
            filters.AddComponentParameter(51, "Icon", CountryIcon);
            filters.AddComponentParameter(52, "SelectedValues", SelectedCountries);
            filters.AddComponentParameter(53, "SelectedValuesChanged",
                EventCallback.Factory.Create<List<string>>(this, SelectedCountriesChanged));
            // The task returned by ReloadServerData is discarded here, because the parameter is a
            // plain Action.
            filters.AddComponentParameter(54, "ReloadTable", new Action(() => _table.ReloadServerData()));
            filters.AddComponentParameter(55, "Class", "virtual-number__country-filter");
            // Single-select country filtering keeps SelectedCountries to one code, which is the
            // only one GetAvailableAreas uses.
            filters.AddComponentParameter(56, "MultipleSelect", false);
            filters.CloseComponent();

            filters.OpenComponent<CheckboxTableFilter>(57);
            filters.AddComponentParameter(58, "Title", VirtualNumberResource.Area);
            filters.AddComponentParameter(59, "Icon", AreaIcon);
            filters.AddComponentParameter(60, "Items", _availableAreas);
            filters.AddComponentParameter(61, "SelectedValues", SelectedAreas);
            filters.AddComponentParameter(62, "SelectedValuesChanged",
                EventCallback.Factory.Create<List<string>>(this, SelectedAreasChanged));
            filters.AddComponentParameter(63, "ReloadTable", new Action(() => _table.ReloadServerData()));
            filters.AddComponentParameter(64, "Class", "virtual-number__area-filter");
            filters.CloseComponent();

            filters.OpenComponent<EnumTableFilter<SmsSupportType>>(65);
            filters.AddComponentParameter(66, "Title", VirtualNumberResource.SmsSupport);
            filters.AddComponentParameter(67, "Icon", SmsIcon);
            filters.AddComponentParameter(68, "ReloadTable", new Action(() => _table.ReloadServerData()));
            filters.AddComponentParameter(69, "HasTextRow", false);
            filters.AddComponentParameter(70, "Class", "virtual-number__sms-type-filter");
            filters.AddComponentParameter(71, "SelectedValues", _smsSupportType);
            filters.AddComponentParameter(72, "SelectedValuesChanged",
                EventCallback.Factory.Create<List<SmsSupportType>>(this, value => { _smsSupportType = value; }));
            filters.CloseComponent();

            filters.CloseElement();

            filters.OpenElement(73, "div");
            filters.OpenComponent<MudButton>(74);
            filters.AddComponentParameter(75, "Variant", Variant.Outlined);
            filters.AddComponentParameter(76, "Disabled", _isClearFiltersBtnDisabled);
            // The active modifier class is added only while the button is enabled.
            filters.AddComponentParameter(77, "Class",
                $"flex-none table-filter__clear-filters {(!_isClearFiltersBtnDisabled ? "table-filter__clear-filters--active" : string.Empty)}");
            filters.AddComponentParameter(78, "OnClick",
                EventCallback.Factory.Create<MouseEventArgs>(this, ClearFilters));
            filters.AddComponentParameter(79, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudIcon>(80);
                button.AddComponentParameter(81, "Icon", ClearFiltersIcon);
                button.CloseComponent();
            }));
            filters.CloseComponent();
            filters.CloseElement();

            filters.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wires MudTable to ReloadServerData and to the selection helpers. RowsPerPage comes from
    /// Filter.PageSize (5), and CurrentPage receives the zero-based form of Filter.PageNumber.
    /// </summary>
    private void BuildTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(90);
        builder.AddComponentParameter(91, "xs", 12);
        builder.AddComponentParameter(92, "Class", "d-flex align-center justify-center flex-column pa-0 mt-3");
        builder.AddComponentParameter(93, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTable<DidNumbersResultDto>>(94);
            content.AddComponentParameter(95, "ServerData",
                new Func<TableState, CancellationToken, Task<TableData<DidNumbersResultDto>>>(ReloadServerData));
            content.AddComponentParameter(96, "RowClassFunc",
                new Func<DidNumbersResultDto, int, string>(IsTableRowSelected));
            content.AddComponentParameter(97, "OnRowClick",
                EventCallback.Factory.Create<TableRowClickEventArgs<DidNumbersResultDto>>(this, m => OnRowClick(m.Item)));
            content.AddComponentParameter(98, "RowsPerPage", Filter.PageSize);
            content.AddComponentParameter(99, "CurrentPage", Filter.PageNumber - 1);
            content.AddComponentParameter(100, "Loading", _isTableLoading);
            content.AddComponentParameter(101, "LoadingProgressColor", Color.Primary);
            content.AddComponentParameter(102, "Breakpoint", Breakpoint.Md);
            content.AddComponentParameter(103, "RowStyleFunc",
                new Func<DidNumbersResultDto, int, string>((i, _) =>
                    IsSelectedItemsHitLimit(i.Id) ? "cursor:not-allowed" : string.Empty));
            content.AddComponentParameter(104, "Class", "bridemex-table bridemex-table--selectable virtual-number__table");
            content.AddComponentParameter(105, "LoadingContent", (RenderFragment)(loading =>
            {
                loading.OpenElement(106, "div");
                loading.AddAttribute(107, "class", "virtual-number__table--loading");
                loading.AddContent(108, VirtualNumberResource.LoadingBar);
                loading.CloseElement();
            }));
            content.AddComponentParameter(109, "NoRecordsContent", (RenderFragment)BuildNoRecords);
            content.AddComponentParameter(110, "HeaderContent", (RenderFragment)BuildHeader);
            content.AddComponentParameter(111, "RowTemplate",
                (RenderFragment<DidNumbersResultDto>)(item => row => BuildRow(row, item)));
            content.AddComponentParameter(112, "PagerContent", (RenderFragment)(pager =>
            {
                // A custom pager driven by _tablePagesCount, which is computed from the latest
                // server total.
                pager.OpenComponent<TablePagination>(113);
                pager.AddComponentParameter(114, "PagesCount", _tablePagesCount);
                pager.AddComponentParameter(115, "Class", "virtual-number__table--pagination");
                pager.AddComponentParameter(116, "SelectedPage", Filter.PageNumber);
                pager.AddComponentParameter(117, "SelectedPageChanged",
                    EventCallback.Factory.Create<int>(this, e => { Filter.PageNumber = e; }));
                pager.CloseComponent();
            }));
            // Captures the rendered MudTable into _table for the reload calls made elsewhere.
            content.AddComponentReferenceCapture(118,
                value => _table = (MudTable<DidNumbersResultDto>)value);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shown when the table has no rows, which includes any load that failed or threw, because the
    /// result then stays empty.
    /// </summary>
    private void BuildNoRecords(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Class", "d-flex align-center justify-center flex-column pa-12");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenElement(4, "div");
            paper.AddContent(5, new MarkupString(NoRecordsImage));
            paper.CloseElement();
            paper.OpenComponent<MudText>(6);
            paper.AddComponentParameter(7, "Class", "mt-4 typo__400--14 color-neutral--200");
            paper.AddComponentParameter(8, "ChildContent", TextContent(VirtualNumberResource.ThereIsNotAvailableVirtualNumber));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The order of these columns must match the order of the cells written by BuildRow, or headers
    /// and data labels will fall out of step. A null class leaves the Class parameter unset.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder builder)
    {
        var columns = new (string Title, string? Class)[]
        {
            (VirtualNumberResource.MobileNumber, "ps-12 no-wrap"),
            (VirtualNumberResource.Currency, null),
            (VirtualNumberResource.SmsSupport, null),
            (VirtualNumberResource.MinumumMonth, "text-align-right"),
            (VirtualNumberResource.MonthlyFee, "text-align-right no-wrap"),
            (VirtualNumberResource.SetupFee, "text-align-right no-wrap"),
            (VirtualNumberResource.IncomingCallPerMinute, "text-align-right"),
            (VirtualNumberResource.IncomingSmsFee, "text-align-right"),
            (VirtualNumberResource.MonthlyFreeIncomingCallMinutes, "text-align-right")
        };

        foreach (var column in columns)
        {
            builder.OpenComponent<MudTh>(0);
            if (column.Class != null)
                builder.AddComponentParameter(1, "Class", column.Class);
            builder.AddComponentParameter(2, "ChildContent", TextContent(column.Title));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The first cell combines a selection checkbox with the formatted number. Its Value is derived
    /// from SelectedMobileNumbers, and its ValueChanged ignores the new value and toggles through
    /// OnRowClick.
    /// </summary>
    private void BuildRow(RenderTreeBuilder builder, DidNumbersResultDto item)
    {
        builder.OpenComponent<MudTd>(0);
        builder.AddComponentParameter(1, "DataLabel", VirtualNumberResource.MobileNumber);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(cell =>
        {
            cell.OpenElement(3, "div");
            cell.AddAttribute(4, "class", "d-flex align-center no-wrap");

            cell.OpenElement(5, "div");
            cell.AddAttribute(6, "class", "cloud-sim-card-checkbox-table");
            cell.OpenComponent<MudCheckBox<bool>>(7);
            cell.AddComponentParameter(8, "Size", Size.Small);
            cell.AddComponentParameter(9, "Dense", true);
            cell.AddComponentParameter(10, "Class",
                "ml-2 " + (IsSelectedItemsHitLimit(item.Id) ? "bridemex-table--checkbox-disabled" : string.Empty));
            cell.AddComponentParameter(11, "Value", SelectedMobileNumbers.Any(x => x.Id == item.Id));
            cell.AddComponentParameter(12, "ValueChanged",
                EventCallback.Factory.Create<bool>(this, _ => OnRowClick(item)));
            cell.AddComponentParameter(13, "Disabled", IsSelectedItemsHitLimit(item.Id));
            cell.AddComponentParameter(14, "Color", Color.Primary);
            cell.AddComponentParameter(15, "UnCheckedColor", (Color?)Color.Default);
            cell.CloseComponent();
            cell.CloseElement();

            cell.OpenComponent<MudText>(16);
            cell.AddComponentParameter(17, "Inline", true);
            cell.AddComponentParameter(18, "Class", "typo__400--14 color-neutral--600");
            cell.AddComponentParameter(19, "ChildContent", TextContent(PhoneUtil.ToPhoneNumberFormat(item.Number)));
            cell.CloseComponent();

            cell.CloseElement();
        }));
        builder.CloseComponent();

        // Fee cells are formatted by CurrencyUtil using the row's own currency and the user's
        // culture. The free-minutes value is passed as it is, and SMS support is shown as the
        // localized Yes or No.
        AddCell(builder, VirtualNumberResource.Currency, null, item.Currency);
        AddCell(builder, VirtualNumberResource.SmsSupport, null,
            item.SmsSupport ? VirtualNumberResource.Yes : VirtualNumberResource.No);
        AddCell(builder, VirtualNumberResource.MinumumMonth, "text-align-right", item.MinimumMonth.ToString());
        AddCell(builder, VirtualNumberResource.MonthlyFee, "text-align-right no-wrap",
            CurrencyUtil.ToFormattedString(item.MonthlyFee, item.Currency, BaseInfoServices.UserCulture, true));
        AddCell(builder, VirtualNumberResource.SetupFee, "text-align-right no-wrap",
            CurrencyUtil.ToFormattedString(item.SetupFee, item.Currency, BaseInfoServices.UserCulture, true));
        AddCell(builder, VirtualNumberResource.IncomingCallPerMinute, "text-align-right no-wrap",
            CurrencyUtil.ToFormattedString(item.IncomingCallPerMinute, item.Currency, BaseInfoServices.UserCulture, true));
        AddCell(builder, VirtualNumberResource.IncomingSmsFee, "text-align-right no-wrap",
            CurrencyUtil.ToFormattedString(item.IncomingSmsFee, item.Currency, BaseInfoServices.UserCulture, true));
        AddCell(builder, VirtualNumberResource.MonthlyFreeIncomingCallMinutes, "text-align-right no-wrap",
            item.MonthlyFreeIncomingCallMinutes);
    }

    /// <summary>
    /// Writes one MudTd with its DataLabel, and adds Class only when a class is given. The same
    /// sequence numbers repeat for every cell in a row.
    /// </summary>
    private static void AddCell(RenderTreeBuilder builder, string label, string? cssClass, object? content)
    {
        builder.OpenComponent<MudTd>(20);
        builder.AddComponentParameter(21, "DataLabel", label);
        if (cssClass != null)
            builder.AddComponentParameter(22, "Class", cssClass);
        builder.AddComponentParameter(23, "ChildContent", TextContent(content));
        builder.CloseComponent();
    }

    /// <summary>
    /// Hands the phone input the limit and the shared selection. ItemsChanged replaces
    /// SelectedMobileNumbers, so removals made in the child are reflected in the table's
    /// highlighting and checkboxes.
    /// </summary>
    private void BuildPhoneInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(120);
        builder.AddComponentParameter(121, "xs", 12);
        builder.AddComponentParameter(122, "Class", "mt-6 pa-0 d-flex justify-end");
        builder.AddComponentParameter(123, "ChildContent", (RenderFragment)(input =>
        {
            input.OpenComponent<VirtualNumberPurchasePhoneInput>(124);
            input.AddComponentParameter(125, "OnNext", new Action(Next));
            input.AddComponentParameter(126, "MaxCount", _maximumDidNumberPerOrder);
            input.AddComponentParameter(127, "Items", SelectedMobileNumbers);
            input.AddComponentParameter(128, "ItemsChanged",
                EventCallback.Factory.Create<List<DidNumbersResultDto>>(this, value => { SelectedMobileNumbers = value; }));
            input.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion
}
