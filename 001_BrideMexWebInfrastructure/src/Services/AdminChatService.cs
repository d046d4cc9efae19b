/*
 * Connects the app's admin chat widget to JavaScript functions through IJSRuntime, using the
 * user's profile and token state from Fluxor. Initiate passes the widget the user's full name,
 * email, phone, gpn and account type. Open and Close ask IsOpen first and call Toggle only when
 * the state differs, so opening an already open chat does nothing. Uninitialize removes the
 * widget.
 */
using Microsoft.JSInterop;
using BrideMex.Account.Application.Services;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;
using Fluxor;
using System;
using System.Threading.Tasks;

namespace BrideMex.Web.Infrastructure.Services;

public class AdminChatService : IAdminChatService
{
    private readonly IJSRuntime _jsRuntime;
    private readonly IState<ProfileState> _profileState;
    private readonly IState<TokenInfoState> _tokenInfoState;

    public AdminChatService(
        IJSRuntime jsRuntime,
        IState<ProfileState> profileState,
        IState<TokenInfoState> tokenInfoState)
    {
        _jsRuntime = jsRuntime;
        _profileState = profileState;
        _tokenInfoState = tokenInfoState;
    }

    public async Task Initiate()
    {
        if (_profileState.Value.IsForAuthenticatedUser)
        {
            var fullName = _profileState.Value.FirstName + " " + _profileState.Value.LastName;
            var email = _profileState.Value.Email;
            var phone = _profileState.Value.Phone;
            // The null-forgiving operator only silences the compiler; a null Gpn would still be
            // passed to JavaScript as is.
            var gpn = _tokenInfoState.Value.Gpn!;
            // The token's business flag becomes the string "Business" or "Personal".
            var type = _tokenInfoState.Value.IsBusinessUser ? "Business" : "Personal";
            await _jsRuntime.InvokeVoidAsync("InitiateAdminChat", fullName, email, phone, gpn, type);
        }
        else
        {
            // Throws instead of starting the chat with empty details when the profile isn't for an
            // authenticated user.
            throw new AggregateException("Error in getting profile information.");
        }
    }

    public async Task Open()
    {
        // Toggle flips whatever the current state is, so it runs only when the chat is not already
        // in the wanted state.
        if (await this.IsOpen() is false)
        {
            await Toggle();
        }
    }

    public async Task Close()
    {
        if (await this.IsOpen())
        {
            await this.Toggle();
        }
    }

    public async Task Toggle()
    {
        await _jsRuntime.InvokeVoidAsync("ToggleAdminChat");
    }

    public async Task<bool> IsOpen()
    {
        return await _jsRuntime.InvokeAsync<bool>("IsAdminChatOpen");
    }

    public async Task Uninitialize()
    {
        await _jsRuntime.InvokeVoidAsync("UninitializeAdminChat");
    }
}
