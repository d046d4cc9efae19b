/*
 * Holds back its child content until a one-time startup load has run. For a signed-in user it
 * loads profile settings and dispatches them into the Fluxor store, then loads the available
 * currencies into the base-info service. `BuildRenderTree` outputs nothing until `_isInitialized`
 * is set at the end of `OnInitializedAsync`. That happens whether the loads succeed, fail or
 * throw, so children render only after that method finishes and can read whatever state it
 * populated.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using BrideMex.Account.Application.Services;
using BrideMex.Web.Infrastructure.Extensions;
using BrideMex.Web.Infrastructure.Stores.Profile;

namespace BrideMex.SharedUI.Shared;

public class InitialStateWrapper : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Inject] private IProfileService ProfileService { get; set; }

    [Inject] private ICurrenciesService CurrenciesService { get; set; }

    [Inject] private IBaseInfoServices BaseInfo { get; set; }

    [Inject] private IDispatcher Dispatcher { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }

    [Inject] private ILogger<InitialStateWrapper> Logger { get; set; }

    /// <summary>
    /// Set once, as the last step of `OnInitializedAsync`; the render Blazor performs after that
    /// task completes switches the output from empty to `ChildContent`.
    /// </summary>
    private bool _isInitialized;

    [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }

    /// <summary>
    /// Unauthenticated users skip the profile call. An unsuccessful response dispatches nothing,
    /// and so does any exception, which is only logged. The currencies load for every user.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        try
        {
            var authState = await AuthenticationState;
            if (authState.IsAuthenticated())
            {
                var getProfileInfoResponse = await ProfileService.GetProfileSettingAsync();
                if (getProfileInfoResponse.Success)
                {
                    Dispatcher.Dispatch(new SetProfileInfoAction(getProfileInfoResponse.Data));
                }
            }

            // This runs inside the same try block as the profile call, so an exception thrown
            // while loading the profile skips the currency load as well.
            var currencies = await CurrenciesService.GetAvailableCurrencies();
            if (currencies.Success)
            {
                BaseInfo.SetBaseCurrency(currencies.Data.BaseCurrency);
                BaseInfo.SetAvailableCurrencies(currencies.Data.Items);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in get authentication state");
        }

        _isInitialized = true;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_isInitialized)
        {
            // `ChildContent` is the only frame, so sequence number 0 stays fixed across renders.
            builder.AddContent(0, ChildContent);
        }
    }
}
