/*
 * Shows an incoming SIP call with answer and decline actions and plays a page audio element with
 * id 'ringing' through JavaScript interop while the component is rendered, stopping it on
 * disposal. Answer and decline both pass CallInfo.Id to the injected SIP service and share the
 * _loading flag, so only one request runs at a time. A failure in either is logged and shown to
 * the user as a generic error toast.
 */
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.SharedUI.Enums;
using BrideMex.SharedUI.Utilities;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.IncomingCall
{
    public partial class IncomingCall : IAsyncDisposable
    {
        [Parameter]
        public Account.Domain.Models.Calls.ActiveCall CallInfo { get; set; } = new();
        [Parameter]
        public string? CallerImage { get; set; }
        [Inject]
        public IWebSipService WebSipService { get; set; } = default!;
        [Inject]
        private IJSRuntime JsRuntime { get; set; } = default!;
        [Inject]
        private ToastUtil Toast { get; set; } = default!;
        [Inject]
        private ILogger<IncomingCall> Logger { get; set; } = default!;


        private bool _loading = false;
        
        public async ValueTask DisposeAsync()
        {
            // Rewinding to 0 as well as pausing makes the next ring start from the beginning.
            await JsRuntime.InvokeVoidAsync("eval", "var audioElement = document.getElementById('ringing'); audioElement.pause(); audioElement.currentTime = 0;");
        }

        /// <summary>
        /// Runs after every render, not only the first, so play() is issued again each time;
        /// browsers can refuse playback before the user interacts with the page, and that error is
        /// logged rather than thrown.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                await JsRuntime.InvokeVoidAsync("eval", "document.getElementById('ringing').play()");
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Couldn't play incoming calls ringing sound, because the user didn't make any interaction with page");
            }
            
        }

        private async Task AnswerCall()
        {
            // Ignores clicks while a request is pending, so the same call is not answered or
            // rejected twice.
            if(_loading)
                return;
            _loading = true;
            try
            {
                await WebSipService.Answer(CallInfo.Id);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(e, "Error in answer the SIP call");
            }
            // Reached after success and failure alike because the catch swallows the exception, so
            // the buttons work again after an error.
            _loading = false;
        }

        private async Task DeclineCall()
        {
            if(_loading)
                return;
            _loading = true;
            try
            {
                await WebSipService.Reject(CallInfo.Id);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(e, "Error in rejecting the SIP call");
            }
            _loading = false;
        }

        private void DisplayErrorMessage(Exception e , string errorMessage)
        {
            // The user always sees the same generic message; the specific text goes only to the
            // log.
            Toast.ShowError(UnknownErrorResource.SomethingIsWrong, UnknownErrorResource.WeWereUnableToConnect, UnknownErrorResource.Close);
            Logger.LogError(e , errorMessage);
        }
    }
}
