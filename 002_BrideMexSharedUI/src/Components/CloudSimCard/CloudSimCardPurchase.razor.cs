/*
 * Runs a three-step wizard for buying cloud SIM cards: picking mobile numbers, choosing port type
 * and period, then paying. The host supplies the data-access delegates, and this component only
 * passes each one to the child shown for the current step, never invoking them itself. The picked
 * numbers live in _selectedMobileNumbers and the per-number options live in
 * _selectedMobileNumberIds, and the two are merged on every read of SelectedMobileNumberIds.
 * Children move the wizard by invoking callbacks that set _step, and steps 2 and 3 can open a
 * dialog about unavailable numbers that either sends the user back or drops those numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.SharedUI.Components.Common;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CloudSimCard;

public class CloudSimCardPurchase : ComponentBase
{
    [Parameter]
    public Func<bool, Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>>> GetCarrierSummary { get; set; }

    [Parameter]
    public Func<GetCloudSimCardsRequest, Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>>>
        GetCloudSimCards{ get; set; }

    [Parameter]
    public Func< GetCloudSimCardPriceDetailsRequest, Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>>
        GetPriceInfo{ get; set; }

    [Parameter]
    public Func<CreateCloudSimCardInvoiceRequest, Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>>>
        CreateInvoice { get; set; }

    [Parameter]
    public Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>>
        GetPaymentMethods { get; set; }

    [Parameter]
    public Func< Task<ApiResponseBase<GetSharedSimActivationInfoResult>>> GetSharedSimActivationInfo { get; set; }

    [Inject]
    private IDialogService Dialog { get; set; }
    /// <summary>
    /// Decides which numbers are in the order and in what sequence; the option list is always
    /// filtered against it.
    /// </summary>
    private List<GetCloudSimCardsResult> _selectedMobileNumbers = [];
    /// <summary>
    /// Runs from 1 to 3; BuildStep renders nothing for any other value, and the progress indicator
    /// receives it zero-based.
    /// </summary>
    private int _step = 1;

    /// <summary>
    /// Kept in step order so that index _step - 1 marks the active title.
    /// </summary>
    private List<string> _stepTitles =
    [
        CloudSimCardResource.MobileNumbers,
        CloudSimCardResource.TypePeriod,
        CloudSimCardResource.Payment
    ];

    /// <summary>
    /// Stays null until a child first reports options, and it can hold ids that are no longer
    /// selected; GetSelectedMobileNumberIds skips those.
    /// </summary>
    private List<CloudsimCardOrdersRequest> _selectedMobileNumberIds;
    private DialogReference _unavailableNumberDialog;

    /// <summary>
    /// Each read builds a new list, so children never hold this component's stored list. The setter
    /// also trims the selection to the ids in value, so a child that drops an entry deselects it;
    /// for example, selected A, B, C with value A, C leaves A, C.
    /// </summary>
    private List<CloudsimCardOrdersRequest> SelectedMobileNumberIds
    {
        get => GetSelectedMobileNumberIds();
        set
        {
            _selectedMobileNumberIds = value;
            _selectedMobileNumbers = _selectedMobileNumbers.Where(x => value.Any(y => y.Id == x.Id)).ToList();
        }
    }

    /// <summary>
    /// Walks the selection in order and takes the port type and years from the matching stored
    /// entry, defaulting to New and 1 year. For example, stored {A: Port, 2} with A and B selected
    /// yields A Port 2 and B New 1.
    /// </summary>
    private List<CloudsimCardOrdersRequest> GetSelectedMobileNumberIds() =>
        _selectedMobileNumbers.Select(x => new CloudsimCardOrdersRequest
            {
                Id = x.Id,
                PortType = _selectedMobileNumberIds?.FirstOrDefault(y => y.Id == x.Id)?.PortType ?? CloudSimCardPortType.New,
                Years = _selectedMobileNumberIds?.FirstOrDefault(y => y.Id == x.Id)?.Years ?? 1
            })
            .ToList();

    /// <summary>
    /// Replaces the selection but keeps the stored options, so a number picked again keeps its
    /// earlier port type and years.
    /// </summary>
    private void NextToPriceInfos(List<GetCloudSimCardsResult> selectedMobileNumbers)
    {
        _selectedMobileNumbers = selectedMobileNumbers;
        _step = 2;
    }

    private void NextToPayment()
    {
        _step = 3;
    }

    private void BackToMobileNumbers()
    {
        _step = 1;
    }

    private void BackToPriceInfos()
    {
        _step = 2;
    }

    /// <summary>
    /// Clicking the backdrop does not close the dialog, so the user must pick replace or remove.
    /// The reference is kept so that either handler can close it.
    /// </summary>
    private async Task ShowUnavailableNumberMessage(IDictionary<string, string> unavailableNumbers)
    {
        var options = new DialogOptions
        {
            NoHeader = true,
            BackdropClick = false
        };

        var parameters = new DialogParameters
        {
            { "UnavailableNumbers", unavailableNumbers },
            { "OnReplaceClick", (Action) OnReplaceClick },
            { "OnRemoveClick", (Action<List<Guid>>) OnRemoveClick },
            { "TotalSimCardsCount", _selectedMobileNumbers.Count }
        };

        _unavailableNumberDialog =
            (DialogReference) await Dialog.ShowAsync<CloudSimCardUnavailableNumber>(string.Empty, parameters, options);
    }

    /// <summary>
    /// Keeps the current selection and returns to step 1 so numbers can be swapped. The dialog
    /// calls this through a plain delegate rather than an EventCallback bound here, so a re-render
    /// must be requested.
    /// </summary>
    private void OnReplaceClick()
    {
        BackToMobileNumbers();
        StateHasChanged();
        Dialog.Close(_unavailableNumberDialog);
    }

    /// <summary>
    /// Stays on the current step. The matching stored options are left in place, but the getter no
    /// longer emits them because the numbers are gone from the selection.
    /// </summary>
    private void OnRemoveClick(List<Guid> simCardIds)
    {
        _selectedMobileNumbers = _selectedMobileNumbers.Where(x => !simCardIds.Contains(x.Id)).ToList();
        StateHasChanged();
        Dialog.Close(_unavailableNumberDialog);
    }

    /// <summary>
    /// Builds a full-width grid with the progress indicator in the first row and the current step's
    /// child in the second. Sequence numbers are fixed literals so that Blazor's diffing matches
    /// nodes between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment) (gridBuilder =>
        {
            gridBuilder.OpenComponent<MudItem>(2);
            gridBuilder.AddComponentParameter(3, "xs", 12);
            gridBuilder.AddComponentParameter(4, "Class", "px-0");
            gridBuilder.AddAttribute(5, "ChildContent", (RenderFragment) (itemBuilder =>
            {
                itemBuilder.OpenComponent<ProgressIndicator>(6);
                itemBuilder.AddComponentParameter(7, "StepTitles", _stepTitles);
                itemBuilder.AddComponentParameter(8, "ActiveIndex", _step - 1);
                itemBuilder.CloseComponent();
            }));
            gridBuilder.CloseComponent();
            gridBuilder.AddMarkupContent(9, "\n    ");
            gridBuilder.OpenComponent<MudItem>(10);
            gridBuilder.AddComponentParameter(11, "xs", 12);
            gridBuilder.AddComponentParameter(12, "Class", "mt-4");
            gridBuilder.AddAttribute(13, "ChildContent", (RenderFragment) BuildStep);
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each child gets only the delegates its step needs. Steps 2 and 3 receive the options through
    /// a value and Changed pair, which makes them two-way bound.
    /// </summary>
    private void BuildStep(RenderTreeBuilder builder)
    {
        switch (_step)
        {
            case 1:
                builder.OpenComponent<CloudSimCardMobileNumbers>(14);
                builder.AddComponentParameter(15, "GetCloudSimCards", GetCloudSimCards);
                builder.AddComponentParameter(16, "GetCarrierSummary", GetCarrierSummary);
                builder.AddComponentParameter(17, "SelectedMobileNumbers", _selectedMobileNumbers);
                builder.AddComponentParameter(18, "OnNext",
                    EventCallback.Factory.Create<List<GetCloudSimCardsResult>>(this, NextToPriceInfos));
                builder.AddComponentParameter(19, "GetSharedSimActivationInfo", GetSharedSimActivationInfo);
                builder.CloseComponent();
                break;
            case 2:
                builder.OpenComponent<CloudSimCardPriceInfo>(20);
                builder.AddComponentParameter(21, "GetPriceInfo", GetPriceInfo);
                // NextToPayment takes no argument, so the list the child passes is discarded;
                // options reach this component only through SelectedMobileNumberIdsChanged.
                builder.AddComponentParameter(22, "OnNext",
                    EventCallback.Factory.Create<List<CloudsimCardOrdersRequest>>(this, NextToPayment));
                builder.AddComponentParameter(23, "ShowUnavailableNumberMessage",
                    (Func<IDictionary<string, string>, Task>) ShowUnavailableNumberMessage);
                builder.AddComponentParameter(24, "BackButtonMethod",
                    EventCallback.Factory.Create(this, BackToMobileNumbers));
                builder.AddComponentParameter(25, "GetSharedSimActivationInfo", GetSharedSimActivationInfo);
                // Goes through the getter on every render, so the child always receives options
                // that match the current selection.
                builder.AddComponentParameter(26, "SelectedMobileNumberIds", SelectedMobileNumberIds);
                builder.AddComponentParameter(27, "SelectedMobileNumberIdsChanged",
                    EventCallback.Factory.Create<List<CloudsimCardOrdersRequest>>(this,
                        value => SelectedMobileNumberIds = value));
                builder.CloseComponent();
                break;
            case 3:
                builder.OpenComponent<CloudSimCardPayment>(28);
                builder.AddComponentParameter(29, "GetPaymentMethods", GetPaymentMethods);
                builder.AddComponentParameter(30, "GetPriceInfo", GetPriceInfo);
                builder.AddComponentParameter(31, "CreateInvoice", CreateInvoice);
                builder.AddComponentParameter(32, "ShowUnavailableNumberMessage",
                    (Func<IDictionary<string, string>, Task>) ShowUnavailableNumberMessage);
                builder.AddComponentParameter(33, "BackButtonMethod",
                    EventCallback.Factory.Create(this, BackToPriceInfos));
                builder.AddComponentParameter(34, "SelectedMobileNumberIds", SelectedMobileNumberIds);
                builder.AddComponentParameter(35, "SelectedMobileNumberIdsChanged",
                    EventCallback.Factory.Create<List<CloudsimCardOrdersRequest>>(this,
                        value => SelectedMobileNumberIds = value));
                builder.CloseComponent();
                break;
        }
    }
}
