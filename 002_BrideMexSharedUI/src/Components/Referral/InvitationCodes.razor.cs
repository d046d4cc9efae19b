/*
 * Code-behind for a Blazor screen that manages referral invitation codes. It does no data access
 * itself: each fetch, availability check, create, edit and delete runs through a delegate
 * parameter supplied by the parent. On initialization it loads user info, overview data,
 * commission schemes and the commission setting, one after another. Mode then switches the view
 * between the code overview and the code form. Handlers update Mode, the shared Error/HasError
 * pair and UnknownError, then call StateHasChanged to request a re-render. API failures go through
 * EnableError, while thrown exceptions are logged and set UnknownError instead.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.Account.Domain.Models.Dashboard;
using ApiResponseModels = BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.SharedUI.Components.Referral;

public partial class InvitationCodes : ComponentBase
{
    /// <summary>
    /// The delegate parameters are invoked with no null check, so a missing delegate throws inside
    /// the surrounding try and ends up as UnknownError.
    /// </summary>
    [Parameter] public Func<Task<ApiResponseBase<WebUserInfoModel>>> GetUserInfoAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<OverviewInfoResponse>>> GetOverviewInfoAsync { get; set; }
    /// <summary>
    /// The caller receives both the filter and the commission schemes already loaded by LoadData.
    /// </summary>
    [Parameter] public Func<OverviewFilter, List<CommissionScheme>, 
        Task<ApiResponseBase<PaginatedResponse<InvitationCode>>>> GetInvitationCodesAsync { get; set; }
    /// <summary>
    /// The CancellationTokenSource is passed straight through, so cancelling earlier queries is
    /// left to the delegate and the code that calls it.
    /// </summary>
    [Parameter] public Func<string, CancellationTokenSource, Task<ApiResponseBase<QueryAvailabilityResponse>>> QueryAvailabilityRequestAsync { get; set; }
    [Parameter] public Func<InvitationCode, Task<ApiResponseBase<DeleteInvitationCodeResponse>>> DeleteInvitationCodeAsync { get; set; }
    [Parameter] public Func<string, string, CommissionScheme, Task<ApiResponseBase<NewReferralCodeResponse>>> SubmitNewCodeAsync { get; set; }
    [Parameter] public Func<Guid, string, string, CommissionScheme, Task<ApiResponseBase<NewReferralCodeResponse>>> EditExistedCodeAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<PaginatedResponse<CommissionScheme>>>> GetCommissionSchemesAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<CommissionSettingResponse>>> GetCommissionSettingAsync { get; set; }
    
    [Inject] private ILogger<InvitationCodes> Logger { get; set; }

    /// <summary>
    /// Starts as an empty instance, and DisableError swaps in a new empty one, so after a reset the
    /// markup never reads a stale error.
    /// </summary>
    private ApiResponseModels.Error Error { get; set; } = new ApiResponseModels.Error();
    /// <summary>
    /// Both form entry points set NewCode; SelectedInvitationCode being null or set is what
    /// separates creating from editing.
    /// </summary>
    private InvitationCodeView Mode { get; set; }
    /// <summary>
    /// DisableError leaves this flag alone; only OnInitializedAsync and the two navigation methods
    /// clear it.
    /// </summary>
    private bool UnknownError { get; set; }
    /// <summary>
    /// Cleared while LoadData runs and while a delete is in flight.
    /// </summary>
    private bool IsLoaded { get; set; }
    private bool HasError { get; set; }
    private WebUserInfoModel UserProfile { get; set; }
    private OverviewInfoResponse OverviewInfo { get; set; }
    private List<CommissionScheme> CommissionSchemes { get; set; } = new List<CommissionScheme>();
    private CommissionSettingResponse CommissionSetting { get; set; }
    private InvitationCode SelectedInvitationCode { get; set; }
    protected override async Task OnInitializedAsync()
    {
        UnknownError = false;
        HasError = false;
        await LoadData();
    }

    /// <summary>
    /// The four requests are independent: a failed one records its error and substitutes an empty
    /// model, so the later requests still run.
    /// </summary>
    private async Task LoadData()
    {
        IsLoaded = false;
        try
        {
            var userInfoResponse = await GetUserInfoAsync.Invoke();
            if (userInfoResponse.Success)
            {
                UserProfile = userInfoResponse.Data;
            }
            else
            {
                // EnableError overwrites Error, so with several failures only the last survives;
                // if both overview and schemes fail, Error holds the schemes error.
                EnableError(userInfoResponse.Error);
                UserProfile = new WebUserInfoModel();
            }
            
            var overviewResponse =  await GetOverviewInfoAsync.Invoke();
            if (overviewResponse.Success)
            {
                OverviewInfo = overviewResponse.Data;
            }
            else
            {
                EnableError(overviewResponse.Error);
                OverviewInfo = new OverviewInfoResponse();
            }
            
            var commissionSchemesResponse =  await GetCommissionSchemesAsync.Invoke();
            if (commissionSchemesResponse.Success)
            {
                CommissionSchemes = commissionSchemesResponse.Data.Items;
            }
            else
            {
                EnableError(commissionSchemesResponse.Error);
                CommissionSchemes = new List<CommissionScheme>();
            }
            
            var commissionSettingResponse =  await GetCommissionSettingAsync.Invoke();
            if (commissionSettingResponse.Success)
            {
                CommissionSetting = commissionSettingResponse.Data;
            }
            else
            {
                EnableError(commissionSettingResponse.Error);
                CommissionSetting = new CommissionSettingResponse();;
            }
        }
        catch (Exception e)
        {
            // An exception skips the remaining requests, and their fields keep their previous
            // values, which are null on first load for UserProfile, OverviewInfo and
            // CommissionSetting.
            Logger.LogError(e, "Error while loading overview");
            UnknownError = true;
        }
        
        // Set after the try/catch, so the view leaves its loading state even when loading threw.
        IsLoaded = true;
    }
    
    /// <summary>
    /// If CommissionSchemes is null, the delegate is skipped and the freshly constructed response
    /// is checked and returned as is.
    /// </summary>
    private async Task<ApiResponseBase<PaginatedResponse<InvitationCode>>> GetInviteCodesAsync(OverviewFilter filter)
    {
        var response = new ApiResponseBase<PaginatedResponse<InvitationCode>>();
        try
        {
            if (CommissionSchemes != null)
            {
                response = await GetInvitationCodesAsync.Invoke(filter, CommissionSchemes);
            }
            if (response.Success)
            {
                // A successful fetch forces the overview view and clears any earlier API error.
                Mode = InvitationCodeView.Overview;
                DisableError();
            }
            else
            {
                EnableError(response.Error);
            }
            // Called on both success and API failure, so either outcome re-renders.
            StateHasChanged();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in getting invitation codes");
            UnknownError = true;
        }

        return response; 
    }
    
    /// <summary>
    /// Completes synchronously; the Task&lt;bool&gt; return only matches an asynchronous callback
    /// signature.
    /// </summary>
    private Task<bool> GoToGenerateCodePage()
    {
        Mode= InvitationCodeView.NewCode;
        DisableError();
        UnknownError = false;
        SelectedInvitationCode = null;
        StateHasChanged();
        return Task.FromResult(true);
    }

    private Task<bool> GoToEditInvitationCodePage(InvitationCode item)
    {
        Mode= InvitationCodeView.NewCode;
        DisableError();
        UnknownError = false;
        SelectedInvitationCode = item;
        StateHasChanged();
        return Task.FromResult(true);
    }
    
    /// <summary>
    /// Leaves Mode and HasError untouched; on an exception it returns the empty default response.
    /// </summary>
    private async Task<ApiResponseBase<QueryAvailabilityResponse>> QueryCodeAvailability(string code, CancellationTokenSource cts)
    {
        var response = new ApiResponseBase<QueryAvailabilityResponse>();
        try
        {
            response = await QueryAvailabilityRequestAsync.Invoke(code, cts);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in querying code availability");
            UnknownError = true;
        }   
        
        return response;
    }

    /// <summary>
    /// Keeps UnknownError and SelectedInvitationCode as they are.
    /// </summary>
    private bool BackToOverview()
    {
        Mode = InvitationCodeView.Overview;
        DisableError();
        StateHasChanged();
        return true;
    }

    /// <summary>
    /// A re-render is requested only on success; on failure the error is recorded and the response
    /// is returned for the caller to inspect.
    /// </summary>
    private async Task<ApiResponseBase<NewReferralCodeResponse>> SubmitNewCode(
        string title, string code, CommissionScheme commission)
    {
        var response = new ApiResponseBase<NewReferralCodeResponse>();
        try
        {
            response = await SubmitNewCodeAsync.Invoke(title, code, commission);
            if (response.Success)
            {
                Mode = InvitationCodeView.Overview;
                DisableError();
                StateHasChanged();
            }
            else
            {
                EnableError(response.Error);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in submitting new referral code");
            UnknownError = true;
        }
        return response; 
    }

    /// <summary>
    /// Mirrors SubmitNewCode, with the code's id passed first so the delegate targets an existing
    /// record.
    /// </summary>
    private async Task<ApiResponseBase<NewReferralCodeResponse>> EditExistedCode(
        Guid id, string title, string code, CommissionScheme type)
    {
        var response = new ApiResponseBase<NewReferralCodeResponse>();
        try
        {
            response = await EditExistedCodeAsync.Invoke(id, title, code, type);
            if (response.Success)
            {
                Mode = InvitationCodeView.Overview;
                DisableError();
                StateHasChanged();
            }
            else
            {
                EnableError(response.Error);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in submitting edited referral code");
            UnknownError = true;
        }
        return response; 
    }
    
    private async Task<bool> DeleteInvitationCode(InvitationCode item)
    {
        try
        {
            // Each StateHasChanged around the await pushes the loading state out before the
            // request and removes it after.
            IsLoaded = false;
            StateHasChanged();
            var response = await DeleteInvitationCodeAsync.Invoke(item);
            IsLoaded = true;
            StateHasChanged();
            if (response.Success)
            {
                Mode = InvitationCodeView.Overview;
                DisableError();
                StateHasChanged();
                // True only when the delete succeeded; an API failure or an exception falls
                // through to return false.
                return true;
            }

            EnableError(response.Error);
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in deleting invitation code");
            UnknownError = true;
            // Restored here too so an exception doesn't leave the view stuck loading.
            IsLoaded = true;
            StateHasChanged();
        }

        return false;
    }
    
    private void DisableError()
    {
        HasError = false;
        Error = new ApiResponseModels.Error();
    }
    
    /// <summary>
    /// The error is stored as given, with no null check.
    /// </summary>
    private void EnableError(ApiResponseModels.Error error)
    {
        HasError = true;
        Error = error;
    }
}
