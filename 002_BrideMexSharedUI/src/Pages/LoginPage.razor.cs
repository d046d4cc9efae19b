/*
 * Hosts the Login component at "login" and passes it SubmitLoginFormAsync as its submit callback.
 * That callback delegates to IWebAuthService.Login and returns the API response unchanged, so the
 * Login component decides how to handle success or failure. On initialization, a user who is
 * already authenticated is sent to "dashboard".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components;

namespace BrideMex.SharedUI.Pages;

[Route(ROUTE)]
public class LoginPage : ComponentBase
{
    #region Fields
    private const string ROUTE = "login";
    #endregion

    #region Injected Properties

    [CascadingParameter] public Task<AuthenticationState> AuthenticationState { get; set; }

    [Inject] protected NavigationManager NavigationManager { get; set; }

    [Inject] protected IWebAuthService WebAuthService { get; set; }
    #endregion

    #region Methods

    protected override async Task OnInitializedAsync()
    {
        // A cascading parameter stays null when no ancestor supplies it, so the auth check is
        // skipped in that case instead of awaiting a null task.
        if (AuthenticationState is not null)
        {
            var authState = await AuthenticationState;

            // The property pattern is false when Identity is null or unauthenticated, so only
            // signed-in users are redirected.
            if (authState.User.Identity is { IsAuthenticated: true })
            {
                NavigationManager.NavigateTo("dashboard");
            }
        }
    }

    private async Task<ApiResponseBase<TokenResponse>> SubmitLoginFormAsync(Authentication model)
    {
        var response = await WebAuthService.Login(model);

        return response;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Login>(0);
        // The delegate type must match the parameter type declared by Login, or setting the
        // parameter fails at render time.
        builder.AddComponentParameter(1, "SubmitLoginForm", new Func<Authentication, Task<ApiResponseBase<TokenResponse>>>(SubmitLoginFormAsync));
        builder.CloseComponent();
    }
    #endregion
}
