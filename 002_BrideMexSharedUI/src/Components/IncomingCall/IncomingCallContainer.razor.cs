/*
 * Keeps the incoming-call area in step with the SIP service by subscribing to its change events on
 * initialization and removing the same handlers on disposal. Incoming-call changes only trigger a
 * rerender, while active-call changes first recompute _mode.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Services;

namespace BrideMex.SharedUI.Components.IncomingCall
{
    public partial class IncomingCallContainer: IDisposable
    {
        [Inject]
        public IWebSipService WebSipService { get; set; } = default!;

        private IncomingCallMode _mode;

        public void Dispose()
        {
            WebSipService.OnIncomingCallsChange -= StateHasChanged;
            WebSipService.OnActiveCallsChange -= CheckCallMode;
        }

        protected override void OnInitialized()
        {
            WebSipService.OnIncomingCallsChange += StateHasChanged;
            WebSipService.OnActiveCallsChange += CheckCallMode;
        }

        private void CheckCallMode()
        {
            // No active calls gives Normal; any call not on hold gives CallToCall; all held gives
            // CallToHoldCall. For example, one held call plus one live call yields CallToCall.
            if (WebSipService.ActiveCalls.Count == 0)
            {
                _mode = IncomingCallMode.Normal;
                StateHasChanged();
                return;
            }
            if(WebSipService.ActiveCalls.Any(a => a.OnHold == false))
                _mode = IncomingCallMode.CallToCall;
            else 
                _mode = IncomingCallMode.CallToHoldCall;
            StateHasChanged();
        }


    }
}
