/*
 * Forwards session-logging calls to global JavaScript functions. Initiate starts the script with
 * the app id, and Identify tags the session with the current user built from the profile and token
 * Fluxor states. Log sends an exception's message and stack trace, and Logout ends the session and
 * immediately starts a new one.
 */
using Fluxor;
using Microsoft.JSInterop;
using BrideMex.Account.Application.Services;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;

namespace BrideMex.Web.Infrastructure.Services;

public class LogRocketService : ILogRocketService
{
    private IJSRuntime _jsRuntime;

    private readonly IState<ProfileState> _profileState;
    private readonly IState<TokenInfoState> _tokenInfoState;

    private const string APP_ID = "YOUR_LOGROCKET_APP_ID";

    public LogRocketService(IJSRuntime jsRuntime, IState<ProfileState> profileState, IState<TokenInfoState> tokenInfoState)
    {
        _jsRuntime = jsRuntime;
        _profileState = profileState;
        _tokenInfoState = tokenInfoState;
    }

    public async Task Initiate()
    {
        await _jsRuntime.InvokeVoidAsync("initiateLogRocket", APP_ID);
    }

    public async Task Identify()
    {
        // Identify needs the profile state to hold an authenticated user's data. Otherwise it
        // throws before any script call is made.
        if (!_profileState.Value.IsForAuthenticatedUser)
            throw new AggregateException("Error in getting profile information.");

        var id = _tokenInfoState.Value.UserId.ToString();

        // The name is first and last name joined by one space, so an empty last name leaves a
        // trailing space.
        var name = _profileState.Value.FirstName + " " + _profileState.Value.LastName;

        var email = _profileState.Value.Email;

        var phone = _profileState.Value.Phone;

        var gpn = _tokenInfoState.Value.Gpn;

        // Business users are tagged "Business" and every other user "Personal".
        var businessType = _tokenInfoState.Value.IsBusinessUser ? "Business" : "Personal";

        await _jsRuntime.InvokeVoidAsync("identifyLogRocket", id, name, email, phone, gpn, businessType);
    }

    public async Task Log(Exception ex)
    {
        // A null stack trace is sent as an empty string, so the script always receives two
        // strings.
        await _jsRuntime.InvokeVoidAsync("logRocketCaptureException", ex.Message, ex.StackTrace ?? string.Empty);
    }

    public async Task Logout()
    {
        await _jsRuntime.InvokeVoidAsync("logRocketLogout");
        await Initiate();
    }
}
