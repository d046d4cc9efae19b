/*
 * Serves the external sign-in callback route by rendering an ExternalSignUp component. It gives
 * that component a SaveToken callback that passes the received token and refresh token to the
 * authentication service's Login.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Components.SignUp;

namespace BrideMex.SharedUI.Pages.SignUp;

[Route(ROUTE)]
public class ExternalCallback : ComponentBase
{
    [Inject] private IAuthenticationService AuthenticationService { get; set; }

    protected const string ROUTE = "oauth/external";

    protected async Task SaveToken(string token, string refreshToken)
    {
        await AuthenticationService.Login(token, refreshToken);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ExternalSignUp>(0);
        builder.AddComponentParameter(1, "SaveToken", new Func<string, string, Task>(SaveToken));
        builder.CloseComponent();
    }
}
