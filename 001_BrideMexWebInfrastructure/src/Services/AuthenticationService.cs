/*
 * Coordinates login and logout across token storage, profile loading, Fluxor stores, push
 * notifications, admin chat and LogRocket. Login saves the tokens first and then loads profile
 * settings. It publishes the new authentication state in a finally block, so this happens even
 * when loading the profile throws. Logout tries the server-side logout, but it runs all local
 * cleanup in a finally block, so stores, tokens and third-party sessions are cleared whether or
 * not that call fails.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;
using BrideMex.Web.Infrastructure.Stores.Profile;
using Fluxor;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using BrideMex.Web.Infrastructure.Stores.Business;

namespace BrideMex.Web.Infrastructure.Services;

public class AuthenticationService : IAuthenticationService
{
    private readonly IAuthenticationStateManager _authenticationStateManager;

    private readonly IPlatformStorageService _storageService;

    private readonly IProfileService _profileService;

    private readonly ISharedAuthService _sharedAuthService;

    private readonly ITokenStore _tokenStore;

    private readonly IDispatcher _dispatcher;

    private readonly ILogger<AuthenticationService> _logger;

    private readonly IPushNotificationService _pushNotificationService;

    private readonly IAdminChatService _adminChatService;

    private readonly ILogRocketService _logRocketService;

    public AuthenticationService(
        IAuthenticationStateManager authenticationStateManager,
        IPlatformStorageService storageService,
        IProfileService profileService,
        ISharedAuthService sharedAuthService,
        ITokenStore tokenStore,
        IDispatcher dispatcher,
        ILogger<AuthenticationService> logger,
        IPushNotificationService pushNotificationService,
        IAdminChatService adminChatService,
        ILogRocketService logRocketService)
    {
        _authenticationStateManager = authenticationStateManager;
        _storageService = storageService;
        _profileService = profileService;
        _sharedAuthService = sharedAuthService;
        _tokenStore = tokenStore;
        _dispatcher = dispatcher;
        _logger = logger;
        _pushNotificationService = pushNotificationService;
        _adminChatService = adminChatService;
        _logRocketService = logRocketService;
    }

    public async Task Login(string accessToken, string refreshToken)
    {
        // This call is outside the try, so if saving the tokens throws, no profile is loaded and
        // the authentication state is not set.
        await _tokenStore.SetTokensAsync(accessToken, refreshToken);

        try
        {
            var profileResult = await _profileService.GetProfileSettingAsync();
            // An unsuccessful result is ignored without logging, which leaves profile info and
            // push notifications unchanged.
            if (profileResult.Success)
            {
                _dispatcher.Dispatch(new SetProfileInfoAction(profileResult.Data));
                // After the profile loads, push notifications are disabled and marked inactive.
                await _pushNotificationService.Disable();
                _pushNotificationService.Active(false);
            }
        }
        catch (Exception e)
        {
            // The exception is logged but not rethrown, so the caller sees Login complete
            // normally.
            _logger.LogError(e, "Error in AuthenticationService.Login");
        }
        finally
        {
            // Runs in finally, so the user becomes authenticated with this access token even when
            // profile loading failed.
            _authenticationStateManager.Set(accessToken);
        }
    }

    public async Task Logout()
    {
        try
        {
            try
            {
                // The inner catch logs and swallows failures of the server logout, so the cleanup
                // below still runs and Logout does not throw because of this call.
                await _sharedAuthService.Logout();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in AuthenticationService.Logout");
            }
        }
        finally
        {
            // Tokens are removed first; then the profile, onboarding step and business stores are
            // reset; then Cleanup dispatches LogoutAction and publishes an anonymous state.
            await _tokenStore.CleanupAsync();
            _dispatcher.Dispatch(new CleanupProfileInfoAction());
            _dispatcher.Dispatch(new CleanupStepAction());
            _dispatcher.Dispatch(new CleanupBusinessInfoAction());
            _authenticationStateManager.Cleanup();
            // Clears the cached business orders so the next account does not inherit them.
            _storageService.Remove("Businessorders");
            _storageService.Set("OnboardingStep", 8); //We need to set the default value again after logout, e.g login with another Business Account with different OnboardingStep and some Orders.
            // If any of these awaited calls throws, the calls after it are skipped and the
            // exception leaves Logout.
            await _pushNotificationService.Disable();
            await _adminChatService.Uninitialize();
            await _logRocketService.Logout();
        }
    }
}
