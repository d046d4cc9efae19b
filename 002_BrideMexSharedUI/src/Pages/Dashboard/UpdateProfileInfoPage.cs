/*
 * Provides the profile-update page, which lets any authenticated user submit profile info. The
 * page passes the request to the profile service and returns its response unchanged. The dashboard
 * redirects here when both names are empty.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.SharedUI.Components.ProfileSetting;

namespace BrideMex.SharedUI.Pages.Dashboard;

[Authorize]
[Route(ROUTE)]
public partial class UpdateProfileInfoPage : ComponentBase
{
    protected const string ROUTE = $"{Routes.UPDATE_PROFILE}";

    [Inject] private IProfileService ProfileService { get; set; } = null!;
    
    /// <summary>
    /// No exception handling is done here, so a failing service call reaches the caller.
    /// </summary>
    protected async Task<ApiResponseBase<ProfileInfoResponse>> SetUserProfile(ProfileInfoRequest info)
    {
        var response = await ProfileService.SetProfileSettingAsync(info);
        return response;
    }
}
