/*
 * Shows details of a call in a dialog: the elapsed time since the call started, and the credit
 * charged, taken from the most recent call-history entry. Each parameter update recomputes both
 * values. Loading failures raise a toast whose retry action reruns the same load and forces a
 * re-render. Redial places a new SIP call to the same user and flags the in-progress state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.SharedUI.Enums;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dialogs;

public partial class CallInfoDialog
{
    [Parameter] public Account.Domain.Models.Calls.ActiveCall Call { get; set; } = new();
    [Parameter] public string HangedUp { get; set; } = string.Empty;
    [Parameter] public string WifiUsage { get; set; } = string.Empty;
    [Parameter] public string Mobile { get; set; } = string.Empty;

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
    [Inject] private IWebSipService WebSipService { get; set; }
    [Inject] private ToastUtil Toast { get; set; }
    [Inject] private ILogger<CallInfoDialog> Logger { get; set; }
    private bool IsCalling { get; set; }
    [Inject] private ICallService CallService { get; set; }
    [Inject] private IBaseInfoServices BaseInfo { get; set; }
    private CallHistoryModel LastCall { get; set; }
    private string Credit { get; set; } = string.Empty;
    private string Duration { get; set; } = string.Empty;
    private const string DURATION_DEFAULT_VALUE = "00:00:00";

    protected override async Task OnParametersSetAsync()
    {
        Duration = DURATION_DEFAULT_VALUE;
        if (Call.StartDate is not null)
        {
            // Elapsed time is measured against local now. Only the Hours, Minutes and Seconds
            // components are formatted, so whole days are dropped: a call started 90 seconds ago
            // shows "00:01:30", while one started 25 hours ago shows "01:00:00".
            var duration = DateTime.Now - Call.StartDate.Value;
            Duration = $"{duration.Hours:00}:{duration.Minutes:00}:{duration.Seconds:00}";
        }

        try
        {
            var lastCallHistory = await CallService.GetLastCallHistory();

            if (lastCallHistory.Success)
            {
                LastCall = lastCallHistory.Data.FirstOrDefault();

                // A missing start date, or a call shorter than one second, keeps the default text
                // and is treated as free. A history entry without a currency shows Unknown.
                if (Duration == DURATION_DEFAULT_VALUE)
                    Credit = CallInfoDialogResources.Free;
                else
                    Credit = string.IsNullOrWhiteSpace(LastCall?.Currency)
                        ? CallInfoDialogResources.Unknown
                        : LastCall?.SessionBill.ToFormattedString(LastCall?.Currency, BaseInfo.UserCulture);
            }
            else
                Toast.ShowError(lastCallHistory.Error.FormattedCode, lastCallHistory.Error.Message, UnknownErrorResource.Close, UnknownErrorResource.TryAgain, async () => await RetryLoad());
        }
        catch (Exception ex)
        {
            Toast.ShowError(UnknownErrorResource.SomethingIsWrong, UnknownErrorResource.WeWereUnableToConnect, UnknownErrorResource.Close, UnknownErrorResource.TryAgain, async () => await RetryLoad());
            Logger.LogError(ex, "Couldn't get last call history");
        }
    }

    private async Task RetryLoad()
    {
        await OnParametersSetAsync();
        // Dispatches the re-render onto the renderer's context, because the retry runs from a
        // toast callback and not from a lifecycle step.
        await InvokeAsync(StateHasChanged);
    }

    private async Task Redial()
    {
        IsCalling = true;
        // Renders the calling state before awaiting the SIP call, so it is visible while the call
        // is pending.
        StateHasChanged();
        try
        {
            await WebSipService.Call(Call.User, false);
        }
        catch (Exception ex)
        {
            Toast.ShowError(UnknownErrorResource.SomethingIsWrong, UnknownErrorResource.WeWereUnableToConnect, UnknownErrorResource.Close);
            Logger.LogError(ex, "Error in making SIP call");
        }
        // The flag is cleared after the call completes or after a caught failure.
        IsCalling = false;
    }

    private void DismissDialog() => MudDialog.Close();
}
