/*
 * Runs a Blazor flow for choosing cloud SIM card numbers and reviewing their prices before an
 * order is confirmed. Step switches between picking numbers (1) and prices (2). Selected cards are
 * kept as full results, and each card's port type and years are laid over them through a separate
 * id list. When numbers turn out unavailable, a MudBlazor dialog lets the user go back to replace
 * them or remove them. The component then re-renders and closes the dialog.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.SharedUI.Components.CloudSimCard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Business.Steps;

public partial class CloudSimCard:ComponentBase
{
    private int Step { get; set; } = 0;
    /// <summary>
    /// Holds each card's port type and years as last set. It can keep ids that are no longer
    /// selected, because reads match by id against SelectedMobileNumbers.
    /// </summary>
    private List<CloudsimCardOrdersRequest>? _selectedMobileNumberIds;
    private List<GetCloudSimCardsResult> SelectedMobileNumbers { get; set; } = new();
    private DialogReference? _unavailableNumberDialog;

    [Parameter] public EventCallback<List<CloudsimCardOrdersRequest>> OnConfirm { get; set; }
    [Parameter] public EventCallback OnSkip { get; set; }
    [Parameter] public EventCallback OnBackButtonClicked { get; set; }
    [Parameter] public Func<bool,Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult?>>>>? GetCarrierSummary { get; set; }
    [Parameter] public Func<GetCloudSimCardsRequest, Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult?>>>>? GetCloudSimCards { get; set; }
    [Parameter] public Func<GetCloudSimCardPriceDetailsRequest, Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>>? GetPriceInfo { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<GetSharedSimActivationInfoResult?>>>? GetSharedSimActivationInfo { get; set; }
    [Inject] private IDialogService Dialog { get; set; } = null!;
    

    /// <summary>
    /// The setter stores the order options and drops any selected card whose id is missing from the
    /// new list. The getter rebuilds the list from SelectedMobileNumbers.
    /// </summary>
    private List<CloudsimCardOrdersRequest> SelectedMobileNumberIds
    {
        get => GetSelectedMobileNumberIds();
        set
        {
            _selectedMobileNumberIds = value;
            SelectedMobileNumbers = SelectedMobileNumbers.Where(x => value.Any(y => y.Id == x.Id)).ToList();
        }
    }
    private List<CloudsimCardOrdersRequest> GetSelectedMobileNumberIds()
    {
        // A card with no stored entry defaults to a New port and 1 year. For example, a card just
        // picked in step 1 reads back as New/1.
        return SelectedMobileNumbers.Select(x => new CloudsimCardOrdersRequest
        {
            Id = x.Id,
            PortType = _selectedMobileNumberIds?.FirstOrDefault(y => y.Id == x.Id)?.PortType ?? CloudSimCardPortType.New,
            Years = _selectedMobileNumberIds?.FirstOrDefault(y => y.Id == x.Id)?.Years ?? 1
        }).ToList();
    }
    
    protected void NextToPriceInfos(List<GetCloudSimCardsResult> selectedMobileNumbers)
    {
        SelectedMobileNumbers = selectedMobileNumbers;
        Step = 2;
    }
    protected void BackToMobileNumbers()
    {
        Step = 1;
    }

    protected async Task ShowUnavailableNumberMessage(IDictionary<string,string> unavailableNumbers)
    {
        DialogOptions options = new DialogOptions()
        {
            NoHeader = true,
            BackdropClick = false
        };

        var parameters = new DialogParameters
        {
            { "UnavailableNumbers", unavailableNumbers },
            {"OnReplaceClick", new Action(OnReplaceClick)},
            {"OnRemoveClick",  new Action<List<Guid>>(OnRemoveClick)},
            {"TotalSimCardsCount", SelectedMobileNumbers.Count}
        };
       
        var dialog = await Dialog.ShowAsync<CloudSimCardUnavailableNumber>(String.Empty, parameters, options);
        // Kept so the replace and remove callbacks can close this dialog later.
        _unavailableNumberDialog = (DialogReference)dialog;

    }
    
    protected void NextToMobileNumbers()
    {
        Step = 1;
    }

    protected void CreateCloudsimOrder(List<CloudsimCardOrdersRequest> simCards)
    {
        // The returned task is not awaited, so this method returns before the parent's handler
        // finishes.
        OnConfirm.InvokeAsync(simCards);
    }

    private void OnReplaceClick()
    {
        // Goes back to step 1 so the user can pick other numbers. StateHasChanged is called
        // because the change comes from the dialog's callback.
        BackToMobileNumbers();
        StateHasChanged();
        Dialog.Close(_unavailableNumberDialog);

    }

    private void OnRemoveClick(List<Guid> simCardIds)
    {
        // Removes the listed cards but leaves Step unchanged.
        SelectedMobileNumbers = SelectedMobileNumbers.Where(x => !simCardIds.Contains(x.Id)).ToList();
        StateHasChanged();
        Dialog.Close(_unavailableNumberDialog);
    }
}
