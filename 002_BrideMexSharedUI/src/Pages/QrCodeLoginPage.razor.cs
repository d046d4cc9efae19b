/*
 * Shows the app bar and the QrCodeLogin component at "qr-code-login". LoginWithQrCodeAsync is
 * passed to the component as its LoginWithQrCode callback. It forwards the request to
 * IWebAuthService.LoginWithQrCode and returns the response as is. On initialization, an already
 * authenticated user is sent to "dashboard". Unlike LoginPage, the cascading auth state is awaited
 * without a null check, so any exception from that, including a missing cascade, is caught and
 * logged and the page still renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Common;

namespace BrideMex.SharedUI.Pages;

[Route(ROUTE)]
public class QrCodeLoginPage : ComponentBase
{
    #region Fields
    /// <summary>
    /// Protected, so derived pages can refer to the same route value.
    /// </summary>
    protected const string ROUTE = "qr-code-login";
    #endregion

    #region Injected Properties

    [CascadingParameter] public Task<AuthenticationState> AuthenticationState { get; set; }

    [Inject] protected NavigationManager NavigationManager { get; set; }

    [Inject] protected IWebAuthService WebAuthService { get; set; }

    [Inject] private ILogger<QrCodeLoginPage> Logger { get; set; }
    #endregion

    #region Methods

    /// <summary>
    /// Returns the service response unchanged, leaving success and error handling to QrCodeLogin.
    /// </summary>
    protected async Task<ApiResponseBase<TokenResponse>> LoginWithQrCodeAsync(LoginQrCodeRequest request)
    {
        var response = await WebAuthService.LoginWithQrCode(request);

        return response;
    }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // Awaiting a null task throws NullReferenceException, which the catch below logs
            // instead of failing initialization.
            var authState = await AuthenticationState;

            if (authState.User.Identity is { IsAuthenticated: true })
            {
                NavigationManager.NavigateTo("dashboard");
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in qr code login");
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // AppBar gets no parameters and is rendered before the QR login content.
        builder.OpenComponent<AppBar>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\n");
        builder.OpenComponent<QrCodeLogin>(2);
        builder.AddComponentParameter(3, "LoginWithQrCode", new Func<LoginQrCodeRequest, Task<ApiResponseBase<TokenResponse>>>(LoginWithQrCodeAsync));
        builder.CloseComponent();
    }
    #endregion
}
