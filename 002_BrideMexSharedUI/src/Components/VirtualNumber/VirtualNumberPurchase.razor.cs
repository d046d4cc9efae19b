/*
 * Runs a three-step purchase wizard for virtual numbers. The integer _step selects the view: 1 for
 * choosing numbers, 2 for the period and 3 for payment. The chosen numbers and their month items
 * are held as component state between steps. All data access comes from the parent through
 * delegate parameters, so the component makes no requests of its own. When numbers are
 * unavailable, a dialog lets the user go back to selection or drop those numbers, and both
 * callbacks close it through the stored reference.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.SharedUI.Components.CloudSimCard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.VirtualNumber;

public partial class VirtualNumberPurchase
{
    private bool _isOriginalCurrency;
    /// <summary>
    /// Starts at 1, so the wizard opens on number selection; the methods below set only 1, 2 or 3.
    /// </summary>
    private int _step = 1;
    /// <summary>
    /// Assigned when the unavailable-number dialog opens; both dialog callbacks close it with a
    /// null-forgiving access, so they expect the dialog to have been shown first.
    /// </summary>
    private DialogReference? _unavailableNumberDialog;

    private List<DidNumbersResultDto> _selectedMobileNumbers = new();

    [Parameter]
    public Func<DidNumberPriceDetailsRequestDto, Task<ApiResponseBase<DidNumberPriceDetailsResultDto>>>?
        GetPriceInfo
    {
        get;
        set;
    }

    [Parameter]
    public Func<DidNumbersRequestDto, Task<ApiResponseBase<MetaResponse<DidNumbersResultDto>>>>?
        GetVirtualNumbers
    {
        get;
        set;
    }

    [Parameter]
    public Func<CreateDidNumberInvoiceRequestDto, Task<ApiResponseBase<CreateDidNumberInvoiceResultDto>>>?
        CreateInvoice
    {
        get;
        set;
    }

    [Parameter]
    public Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>>?
        GetPaymentMethods
    {
        get;
        set;
    }

    [Parameter]
    public Func<Task<ApiResponseBase<List<string>>>>?
        GetCountries
    {
        get;
        set;
    }

    [Parameter]
    public Func<string, Task<ApiResponseBase<List<string>>>>? GetAreas
    {
        get;
        set;
    }

    [Parameter]
    public Func<Task<ApiResponseBase<GetDidInformationResultDto>>>? GetOptions
    {
        get;
        set;
    }

    private List<DidNumberPriceInfoRequestItemDto> PriceInfoRequestItems { get; set; } = new();

    protected List<string> StepTitles = new()
        { VirtualNumberResource.MobileNumber, VirtualNumberResource.Period, VirtualNumberResource.Payment };

    [Inject]
    private IDialogService Dialog { get; set; } = null!;

    /// <summary>
    /// The setter only narrows the current selection and never adds to it: with selected ids
    /// {1,2,3} and a value of [2,5], just number 2 remains.
    /// </summary>
    private List<long> SelectedMobileNumberIds
    {
        get => _selectedMobileNumbers.Select(x => x.Id).ToList();

        set => _selectedMobileNumbers = _selectedMobileNumbers.Where(x => value.Contains(x.Id)).ToList();
    }

    protected void NextToPeriodStep(List<DidNumbersResultDto> selectedMobileNumbers)
    {
        _selectedMobileNumbers = selectedMobileNumbers;

        _step = 2;
    }

    protected void NextToPayment()
    {
        _step = 3;
    }

    protected void BackToMobileNumbers()
    {
        _step = 1;
    }

    private async Task ShowUnavailableNumberMessage(IDictionary<string, string> unavailableNumbers)
    {
        var options = new DialogOptions
        {
            NoHeader = true, BackdropClick = false
        };

        var parameters = new DialogParameters
        {
            { "UnavailableNumbers", unavailableNumbers },
            { "OnReplaceClick", new Action(OnReplaceClick) },
            { "OnRemoveClick", new Action<List<long>>(OnRemoveClick) },
            { "TotalSimCardsCount", _selectedMobileNumbers.Count }
        };

        var dialog = await Dialog.ShowAsync<CloudSimCardUnavailableNumber>(string.Empty, parameters, options);
        _unavailableNumberDialog = (DialogReference)dialog;
    }

    private void OnReplaceClick()
    {
        // Returns to step 1 and re-renders before closing, so the user can pick replacement
        // numbers.
        BackToMobileNumbers();
        StateHasChanged();
        Dialog.Close(_unavailableNumberDialog!);
    }

    private void OnRemoveClick(List<long> simCardIds)
    {
        // Drops only the listed ids and leaves _step unchanged, so the user stays on the current
        // step with the smaller selection.
        _selectedMobileNumbers = _selectedMobileNumbers.Where(x => !simCardIds.Contains(x.Id)).ToList();
        StateHasChanged();
        Dialog.Close(_unavailableNumberDialog!);
    }

    private void BackToPriceInfos()
    {
        _step = 2;
    }

    private void SelectedMobileNumberMonthsChanged(
        List<DidNumberPriceInfoRequestItemDto> items)
    {
        // Replaces the whole list rather than merging it, so the last callback from the period
        // step wins.
        PriceInfoRequestItems = items;
    }
}
