/*
 * Backs the dashboard page by checking the user's state and handing data loaders to the page. On
 * start it may redirect users with an incomplete profile and connects the notification hub, so
 * each new SMS shows as a snackbar. After the first render it waits three seconds, then shows a
 * hint if push notifications are off. The loaders mostly pass service responses through unchanged,
 * but the country list is built locally.
 */
using Fluxor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using MudBlazor;
using RESTCountries.NET.Models;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Shared.Infrastructure.Services.Hub;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Dashboard;
using BrideMex.SharedUI.Components.ProfileSetting;
using BrideMex.SharedUI.Components.Sms;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;

namespace BrideMex.SharedUI.Pages.Dashboard;

[Route(ROUTE)]
[Authorize(Policy = AuthorizationPolicies.ALL)]
public partial class DashboardPage : ComponentBase
{
    /// <summary>
    /// The Route attribute needs a compile-time constant, so the route is wrapped in a const
    /// string.
    /// </summary>
    protected const string ROUTE = $"{Routes.DASHBOARD}";

    [Inject] private IUserCloudSimCardsService UserCloudSimCardsService { get; set; } = null!;
    [Inject] private IUserDidNumbersService UserDidNumbersService { get; set; } = null!;
    [Inject] private IUserNotificationsHubService UserNotifications { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IWebUserInfoService WebUserInfoService { get; set; } = null!;
    [Inject] private IUserInfoService UserInfoService { get; set; } = null!;
    [Inject] private IPlatformRatesService PlatformRatesService { get; set; } = null!;
    [Inject] private ILogger<DashboardPage> Logger { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ToastUtil Toast { get; set; } = null!;
    [Inject] private IState<ProfileState> ProfileState { get; set; } = null!;
    [Inject] private IState<TokenInfoState> TokenInfoState { get; set; } = null!;
    [Inject] private ApplicationOptions Application { get; set; } = null!;
    [Inject] private IPushNotificationService PushNotificationService { get; set; } = null!;
    [Inject] private IPlatformStorageService StorageService { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // Any exception is logged and swallowed so the page still renders.
        try
        {
            if (ShouldUpdateProfile())
            {
                // NavigateTo does not end this method, so the notification hub is still configured
                // after the redirect starts.
                NavigationManager.NavigateTo(Routes.UPDATE_PROFILE);
            }
            
            await ConfigureUserNotificationService();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in initialize dashboard");
        }
    }

    /// <summary>
    /// Both flags are only changed together with a StateHasChanged call, because they are set
    /// outside Blazor's normal re-render points.
    /// </summary>
    private bool _showPushNotificationHint;
    private bool _activatePushNotificationDisabled;
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            // Only the first render runs this check, so later re-renders do not wait again or
            // query the status again.
            if (firstRender)
            {
                await Task.Delay(3000);
                
                var isActived = await PushNotificationService.GetStatus();
                _showPushNotificationHint = !isActived;
                
                // Blazor does not re-render after OnAfterRenderAsync on its own, so this call is
                // needed for the hint to appear.
                StateHasChanged();
            }   
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error on after render dashboard");
        }
    }
    
    #region Country list

    protected Task<ApiResponseBase<List<CountryModel>>> GetAllCountryList()
    {
        var countryList = new List<CountryModel>();

        // Entries whose Independent value is not true are skipped.
        foreach (var item in CountryUtil.GetAll().Where(w => w.Independent == true).ToList())
        {
            countryList.Add(new CountryModel
            {
                Id = (uint)item.GetHashCode(),
                Code = item.Cca2,
                Name = item.Name.Common,
                Flag = item.Flag.Svg,
                RegionCode = item.Idd.Root,
                CountryCodes = item.Idd.Suffixes,
            });
        }

        // Success is always true, because the list is built in memory with no remote call.
        var response = new ApiResponseBase<List<CountryModel>>
        {
            Success = true,
            Data = countryList
        };

        // The work is synchronous, so the response is wrapped in a completed task to match the
        // asynchronous loader signature.
        return Task.FromResult(response);
    }

    #endregion

    #region user info

    protected async Task<ApiResponseBase<BalanceModel>> GetBalanceAsync()
    {
        // The response is returned as is, with no exception handling, so failures reach the
        // caller.
        var info = await UserInfoService.GetBalanceAsync();
        
        return info;
    }

    protected async Task<ApiResponseBase<WebUserInfoModel>> GetWebUserInfoAsync()
    {
        var info = await WebUserInfoService.GetWebUserInfoAsync();
        return info;
    }

    #endregion

    #region user sim cards

    protected async Task<ApiResponseBase<List<GetUserSimCardsResult>>> GetUserCloudSimCardList()
    {
        var info = await UserCloudSimCardsService.GetCloudSimCardsAsync();
        return info;
    }

    #endregion

    #region user did numbers

    protected async Task<ApiResponseBase<UserDidNumberResultDto>> GetUserDidNumbers()
    {
        var info = await UserDidNumbersService.GetUserDidNumbersAsync();
        return info;
    }

    #endregion

    #region Call rate

    protected Task<ApiResponseBase<List<CallRateModel>>> GetCallRateList(string country, string phoneNumber, string currency)
    {
        return PlatformRatesService.GetCallRateList(country, phoneNumber, currency);
    }

    #endregion

    #region message notification

    protected async Task ConfigureUserNotificationService()
    {
        // Only a Disconnected hub is initialized, so Connecting, Connected or Reconnecting states
        // skip this step.
        if (UserNotifications.State == HubConnectionState.Disconnected)
        {
            await UserNotifications.InitializeAsync();
        }
        
        // The handler is registered on every call, even when initialization was skipped.
        UserNotifications.ConfigureOnNewMessageReceived(OnNewMessageReceived);
    }

    private Task OnNewMessageReceived(InboxMessageNotification message)
    {
        // A fresh GUID gives each message its own snackbar key. The same key goes to the
        // SmsNotification component, so both refer to one entry.
        var toastKey = Guid.NewGuid().ToString();
        var smsNotificationParams = new Dictionary<string, object>
        {
            { "Key", toastKey },
            { "Message", message }
        };

        Snackbar.Add<SmsNotification>(smsNotificationParams, Severity.Normal, config =>
        {
            config.ShowCloseIcon = false;
            config.HideIcon = true;
            config.SnackbarTypeClass = "sms-notification__snackbar";
        }, toastKey);

        // Nothing is awaited, so an already completed task is returned.
        return Task.CompletedTask;
    }

    #endregion

    #region update profile

    private bool ShouldUpdateProfile()
    {
        // All four conditions must hold. For example, FirstName "" and LastName "Ng" gives false,
        // and so does any business user.
        return
            ProfileState.Value.IsForAuthenticatedUser &&
            ProfileState.Value.FirstName.IsNullOrEmpty() && 
            ProfileState.Value.LastName.IsNullOrEmpty() && 
            !TokenInfoState.Value.IsBusinessUser;
    }

    #endregion

    #region active push

    private async Task ActivatePushNotification()
    {
        // The flag is set before the awaits and cleared after them, so it covers the whole
        // activation.
        _activatePushNotificationDisabled = true;
        await PushNotificationService.Active(true);
        
        // The status is read again instead of being assumed, so the hint stays visible if
        // activation did not take effect.
        var isActived = await PushNotificationService.GetStatus();
        _showPushNotificationHint = !isActived;
        
        _activatePushNotificationDisabled = false;
        StateHasChanged();
    }

    #endregion
}
