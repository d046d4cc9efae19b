/*
 * Code-behind for a Blazor component that acts on the incoming call identified by CallInfo.Id,
 * passing each action to the injected IWebSipService: hold and answer, hang up and answer, or
 * reject. Each handler catches any exception itself and sends it to one shared error routine,
 * which shows a toast and writes a log entry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.SharedUI.Enums;

namespace BrideMex.SharedUI.Components.IncomingCallToCall
{
    public partial class IncomingCallToCall : ComponentBase
    {
        /// <summary>
        /// The default instance means CallInfo.Id can be read without a null check if the parent
        /// never sets this parameter.
        /// </summary>
        [Parameter] public Account.Domain.Models.Calls.ActiveCall CallInfo { get; set; } = new();

        [Parameter] public string CallerImage { get; set; } = null!;

        [Inject] public IWebSipService WebSipService { get; set; } = null!;

        [Inject] private ToastUtil Toast { get; set; } = null!;

        [Inject] private ILogger<IncomingCallToCall> Logger { get; set; } = null!;


        private async Task HoldAndAccept()
        {
            // The exception is caught here, so a failed SIP call does not reach the Blazor
            // renderer.
            try
            {
                await WebSipService.HoldAndAnswer(CallInfo.Id);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(e, "Error in Hold And Answer the SIP call");
            }
        }

        private async Task EndAndAccept()
        {
            try
            {
                await WebSipService.HangUpAndAnswer(CallInfo.Id);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(e, "Error in HangUp And Answer the SIP call");
            }
        }

        private async Task DeclineCall()
        {
            try
            {
                await WebSipService.Reject(CallInfo.Id);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(e, "Error in rejecting the SIP call");
            }
        }
        
        /// <summary>
        /// The user always sees the same generic resource text, while errorMessage and the
        /// exception go only to the log.
        /// </summary>
        private void DisplayErrorMessage(Exception e, string errorMessage)
        {
            Toast.ShowError(
                UnknownErrorResource.SomethingIsWrong,
                UnknownErrorResource.WeWereUnableToConnect,
                UnknownErrorResource.Close
            );

            Logger.LogError(e, errorMessage);
        }
    }
}
