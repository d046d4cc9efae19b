/*
 * Drives a two-leg callback screen: the user prices a first number and a destination number, sees
 * the combined per-minute rate and an estimated talk time from their balance, places the call, and
 * then follows each leg's live status until it ends. On initialization it loads the profile and
 * balance, then the linked phone numbers, then connects the callback hub and registers handlers
 * that write the leg statuses. Submitting calls SubmitCallbackAsync and subscribes to hub events
 * for the returned callback id, and Cancel, NewCall, the failure path and hangup unsubscribe it.
 * InitCallResponse acts as the shared "call in progress" marker: while it is non-null the submit
 * button stays disabled and the status panel is drawn. The UI is built by hand with
 * RenderTreeBuilder from MudBlazor components rather than with Razor markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using MudBlazor;
using RESTCountries.NET.Models;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.Shared.Infrastructure.Services.Hub;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.SharedUI.Components.Dialogs;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Callback;

/// <summary>
/// Handles the logic for the two-leg callback feature.
/// </summary>
public class CallbackLegs : ComponentBase, IAsyncDisposable
{
    #region Properties

    /// <summary>
    /// Delegates supplied by the parent for every backend call. Each is invoked with the
    /// null-forgiving operator and no null check, so the parent must set
    /// GetLinkedPhoneNumbersAsync, GetWebUserInfoAsync, GetBalanceAsync, SubmitCallbackAsync and
    /// CancelCallbackAsync before the matching code path runs.
    /// </summary>
    [Parameter] public Func<Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>>>? GetLinkedPhoneNumbersAsync { get; set; }
    [Parameter] public Func<CallbackInfoRequest, Task<ApiResponseBase<CallbackInfoResponse>>>? GetCallInfoAsync { get; set; }
    [Parameter] public Func<CallbackRequest, Task<ApiResponseBase<CallbackResponse>>>? SubmitCallbackAsync { get; set; }
    [Parameter] public Func<long, Task<ApiResponseBase<CancelCallbackResponse>>>? CancelCallbackAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<BalanceModel>>>? GetBalanceAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<WebUserInfoModel>>>? GetWebUserInfoAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<PhoneBookResponse>>>? GetUserPhoneBookAsync { get; set; }

    /// <summary>
    /// Pricing info for each leg, set when the matching CallbackInput raises
    /// CallbackInfoReceivedEvent and reset to null when that input is emptied. Both must be
    /// non-null before a call can be submitted or a talk time computed.
    /// </summary>
    public CallbackInfoResponse? FirstNumberInfo { get; set; }
    public CallbackInfoResponse? SecondNumberInfo { get; set; }

    /// <summary>
    /// Injected services. BaseInfo supplies the culture used to format the rate in the submit
    /// label, and CallbackHubService carries the live leg-status events.
    /// </summary>
    [Inject] private IBaseInfoServices BaseInfo { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ILogger<CallbackLegs> Logger { get; set; } = null!;
    [Inject] private ICallbackHubService CallbackHubService { get; set; } = null!;

    /// <summary>
    /// IsLoaded and HasError are passed straight to LoadingWrapper. UnknownError replaces the whole
    /// content with a retry view that re-runs OnInitializedAsync.
    /// </summary>
    private bool IsLoaded { get; set; } = false;
    private bool IsSubmitting { get; set; } = false;
    private bool HasError { get; set; } = false;
    private bool UnknownError { get; set; } = false;
    /// <summary>
    /// Result of the last submission. Null means no call is active: the status panel is hidden and
    /// the submit button can be enabled. ClearResponse, CalculateEstimatedTalkTime (when a leg is
    /// unpriced) and the credit dialog all reset it.
    /// </summary>
    private ApiResponseBase<CallbackResponse>? InitCallResponse { get; set; } = null;
    /// <summary>
    /// Per-leg statuses written by the hub handlers. Rendering reads them only by numeric range:
    /// above 0 and below 200, 200 to 299, and 300 or more.
    /// </summary>
    private CallStatusType FirstNumberStatus { get; set; } = CallStatusType.Unknown;
    private CallStatusType SecondNumberStatus { get; set; } = CallStatusType.Unknown;
    /// <summary>
    /// Error shared by the profile load, a failed submission and a failed cancel. It is shown by
    /// LoadingWrapper or AlertMessage depending on which path set it.
    /// </summary>
    private Error Error { get; set; } = new();
    private string FirstNumber { get; set; } = string.Empty;
    private string SecondNumber { get; set; } = string.Empty;
    private TimeSpan EstimatedTalkTime { get; set; } = TimeSpan.Zero;
    private UserProfileResponse? UserProfile { get; set; }
    private List<Country> Countries { get; set; } = new();
    /// <summary>
    /// Placeholders until the first render. The reference captures in RenderCallForm replace these
    /// with the rendered instances, which Focus, Clear and FocusAsync then act on.
    /// </summary>
    private CallbackInput FirstNumberInput { get; set; } = new();
    private CallbackInput SecondNumberInput { get; set; } = new();
    private MudButton SubmitButton { get; set; } = null!;
    private List<LinkedPhoneNumberModel> LinkedPhoneNumbers { get; set; } = new();

    #endregion

    /// <summary>
    /// Error code compared in RenderHeader so that this submission failure opens the credit dialog
    /// instead of the inline alert.
    /// </summary>
    private const int InsufficientCreditErrorCode = 16994102;

    public async ValueTask DisposeAsync()
    {
        // Disposes the hub service when the component is removed, so the hub handlers registered
        // here stop reaching it.
        await CallbackHubService.DisposeAsync();
    }
    /// <summary>
    /// Also used as the OnRetry handler of the UnknownError view, which is why it clears
    /// UnknownError first. The profile, the linked numbers and the hub run in sequence, and a hub
    /// failure is caught here while the two loaders catch their own errors.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        UnknownError = false;
        await LoadProfile();
        await LoadLinkedPhoneNumbers();
        try
        {
            await ConfigureCallbackHubEvents();
        }
        catch (Exception exception)
        {
            UnknownError = true;
            Logger.LogError(exception, "Error while connecting callback hub in callback component", Array.Empty<object>());
        }
    }

    /// <summary>
    /// A non-empty change only records the text, and the priced info waits for
    /// CallbackInfoReceivedEvent. Clearing the field drops the info, so the talk time recalculates
    /// to zero and the submit button disables.
    /// </summary>
    private void FirstNumberChanged(string phoneNumber)
    {
        FirstNumber = phoneNumber;
        if (string.IsNullOrEmpty(phoneNumber))
        {
            FirstNumberInfo = null;
            EstimatedTalkTime = CalculateEstimatedTalkTime();
            StateHasChanged();
        }
    }

    /// <summary>
    /// Mirrors FirstNumberChanged for the destination leg. An emptied field clears
    /// SecondNumberInfo, zeroes the talk time and re-renders.
    /// </summary>
    private void SecondNumberChanged(string phoneNumber)
    {
        SecondNumber = phoneNumber;
        if (string.IsNullOrEmpty(phoneNumber))
        {
            SecondNumberInfo = null;
            EstimatedTalkTime = CalculateEstimatedTalkTime();
            StateHasChanged();
        }
    }

    /// <summary>
    /// A failed profile response sets HasError with its error and installs an empty UserProfile, so
    /// later code sees a non-null profile. The country list is loaded on both branches but is
    /// skipped when an exception is thrown.
    /// </summary>
    private async Task LoadProfile()
    {
        IsLoaded = false;
        try
        {
            var profileResponse = await GetUserProfileAsync();
            if (profileResponse!.Success)
            {
                UserProfile = profileResponse.Data;
            }
            else
            {
                HasError = true;
                Error = profileResponse.Error!;
                UserProfile = new();
            }
            Countries = CountryUtil.GetAll();
        }
        catch (Exception exception)
        {
            UnknownError = true;
            Logger.LogError(exception, "Error while loading profile in callback component", Array.Empty<object>());
        }
        IsLoaded = true;
    }
    /// <summary>
    /// Only a successful response replaces LinkedPhoneNumbers. Otherwise the list stays empty, so
    /// no default first-leg number is pre-filled.
    /// </summary>
    private async Task LoadLinkedPhoneNumbers()
    {
        // Each loader toggles IsLoaded around its own work, so LoadingWrapper shows the loading
        // state while either request is pending.
        IsLoaded = false;
        try
        {
            var linkedPhoneNumbersResponse = await GetLinkedPhoneNumbersAsync!();
            if (linkedPhoneNumbersResponse.Success)
            {
                LinkedPhoneNumbers = linkedPhoneNumbersResponse.Data.Items;
            }
        }
        catch (Exception exception)
        {
            UnknownError = true;
            Logger.LogError(exception, "Error while loading linked phone numbers in callback component", Array.Empty<object>());
        }
        IsLoaded = true;
    }


    /// <summary>
    /// Combines two calls into one profile response. It succeeds only when both the web user info
    /// and the balance calls succeed, taking the Gpn and authorized DID numbers from the first and
    /// the balance and currency from the second.
    /// </summary>
    private async Task<ApiResponseBase<UserProfileResponse>> GetUserProfileAsync()
    {
        ApiResponseBase<UserProfileResponse> response = new();

        var webUserInfo = await GetWebUserInfoAsync!();
        var balanceResponse = await GetBalanceAsync!();
        if (webUserInfo.Success && balanceResponse.Success)
        {
            response.Success = true;
            response.Data = new()
            {
                Gpn = webUserInfo.Data.Gpn,
                Balance = balanceResponse.Data.User.Value,
                Currency = balanceResponse.Data.User.Currency,
                CurrencySymbol = CountryUtil.GetCurrencySymbolByCurrencyCode(balanceResponse.Data.User.Currency),
                AuthorizedNumbers = webUserInfo.Data.DidList.Select(s => s.Number).ToList()
            };
        }
        else
        {
            // When both calls fail, the web user info error is reported and the balance error is
            // dropped.
            response.Error = !webUserInfo.Success ? webUserInfo.Error : balanceResponse.Error;
        }
        return response;
    }

    /// <summary>
    /// Stores the first leg's pricing and recomputes the talk time. A non-zero talk time means both
    /// legs are priced and the balance covers some time, so focus jumps to the submit button.
    /// Otherwise, once the first leg is priced, focus moves on to the destination input.
    /// </summary>
    private void FirstNumberCallback(CallbackInfoResponse callBackInfo)
    {
        FirstNumberInfo = callBackInfo;
        EstimatedTalkTime = CalculateEstimatedTalkTime();
        if (EstimatedTalkTime != TimeSpan.Zero)
        {
            SubmitButton.FocusAsync();
        }
        else if (FirstNumberInfo is not null)
        {
            SecondNumberInput.Focus();
        }
        StateHasChanged();
    }

    /// <summary>
    /// Same as FirstNumberCallback for the destination leg, except that it does not move focus when
    /// the talk time is still zero.
    /// </summary>
    private void SecondNumberCallback(CallbackInfoResponse callBackInfo)
    {
        SecondNumberInfo = callBackInfo;
        EstimatedTalkTime = CalculateEstimatedTalkTime();
        if (EstimatedTalkTime != TimeSpan.Zero)
        {
            SubmitButton.FocusAsync();
        }
        StateHasChanged();
    }

    /// <summary>
    /// Places the call. It returns without doing anything unless both legs are priced. A zero talk
    /// time at this point means the balance cannot cover any time (for example a balance of 0), so
    /// the credit dialog opens instead of submitting.
    /// </summary>
    private async Task InitCall()
    {
        try
        {
            ClearResponse();
            if (SubmitValidation)
            {
                if (EstimatedTalkTime == TimeSpan.Zero)
                {
                    await ShowCreditAlertDialog();
                    return;
                }

                IsSubmitting = true;
                CallbackRequest request = new()
                {
                    FirstCallbackLeg = PhoneUtil.RawStyle(FirstNumber),
                    DestinationNumber = PhoneUtil.RawStyle(SecondNumber)
                };

                InitCallResponse = await SubmitCallbackAsync!(request);

                if (InitCallResponse.Success)
                {
                    // Subscribing with the returned callback id is what makes the hub deliver
                    // leg-status events for this call. The id is cast to ulong for the hub API.
                    await CallbackHubService.Subscribe((ulong)InitCallResponse.Data.CallbackId);
                }
                else
                {
                    // A failed submission keeps InitCallResponse non-null, so the header shows its
                    // error and the status panel offers Retry and New call.
                    Error = InitCallResponse.Error!;
                }
                // When an exception is thrown, this line is not reached, so the catch block resets
                // IsSubmitting.
                IsSubmitting = false;
            }

        }
        catch (Exception exception)
        {
            Logger.LogError(exception, "Error while submitting callback", Array.Empty<object>());
            IsSubmitting = false;
            UnknownError = true;
        }
    }

    /// <summary>
    /// Disables the Cancel button while a cancel request is pending, so the user cannot send a
    /// second one for the same call. It is re-enabled on success, on failure and after an
    /// exception.
    /// </summary>
    private bool _isCancelBtnDisable;

    /// <summary>
    /// Cancels the active call by its callback id. This relies on InitCallResponse being set, which
    /// holds because the Cancel button is rendered only inside the status panel. On success it
    /// stops hub events and clears the call, which hides the panel again.
    /// </summary>
    private async Task Cancel()
    {
        _isCancelBtnDisable = true;
        try
        {
            var cancelCallbackResponse = await CancelCallbackAsync!(InitCallResponse!.Data.CallbackId);
            if (cancelCallbackResponse.Success)
            {
                await CallbackHubService.Unsubscribe((ulong)InitCallResponse.Data.CallbackId);
                ClearResponse();
            }
            else
            {
                Error = cancelCallbackResponse.Error!;
                HasError = true;
            }
        }
        catch (Exception exception)
        {
            // An exception here is only logged. UnknownError is not set, so the status panel stays
            // on screen with Cancel available again.
            Logger.LogError(exception, "Error while cancelling callback", Array.Empty<object>());
        }
        
        _isCancelBtnDisable = false;

    }

    /// <summary>
    /// Resets the screen for another call. It unsubscribes only when the call was accepted and the
    /// first leg is still below 300, because the first-leg status handler already unsubscribes once
    /// that leg reaches 300 or more. Both inputs are then cleared through their rendered
    /// references.
    /// </summary>
    private async Task NewCall()
    {
        if (InitCallResponse is not null && InitCallResponse.Success && (int)FirstNumberStatus < 300)
        {
            await CallbackHubService.Unsubscribe((ulong)InitCallResponse.Data.CallbackId);
        }
        ClearResponse();
        await FirstNumberInput.Clear();
        await SecondNumberInput.Clear();
    }

    /// <summary>
    /// Clears the previous result so the submit guard sees no active call, then submits again with
    /// the same two numbers.
    /// </summary>
    private async Task Retry()
    {
        ClearResponse();
        await InitCall();
    }

    /// <summary>
    /// Resets the call state without touching the entered numbers or their pricing. Because
    /// InitCallResponse becomes null, the status panel disappears and the submit button can
    /// re-enable.
    /// </summary>
    private void ClearResponse()
    {
        InitCallResponse = null;
        FirstNumberStatus = CallStatusType.Unknown;
        SecondNumberStatus = CallStatusType.Unknown;
    }

    /// <summary>
    /// Talk time is the balance divided by the sum of both legs' per-minute rates. For example, a
    /// balance of 10 with rates of 0.05 and 0.15 gives 10 / 0.20 = 50 minutes. It returns zero when
    /// either leg or the profile is missing.
    /// </summary>
    private TimeSpan CalculateEstimatedTalkTime()
    {
        if (FirstNumberInfo is null || SecondNumberInfo is null || UserProfile is null)
        {
            // This side effect also drops any current call result whenever a leg becomes unpriced,
            // which hides the status panel.
            InitCallResponse = null;
            return TimeSpan.Zero;
        }
        decimal totalRatePerMinute = FirstNumberInfo.RatePerMinute + SecondNumberInfo.RatePerMinute;
        return TimeSpan.FromMinutes((double)(UserProfile.Balance / totalRatePerMinute));
    }

    /// <summary>
    /// True once both legs have pricing info. It gates InitCall, the submit button and the header's
    /// error alert.
    /// </summary>
    private bool SubmitValidation
    {
        get { return FirstNumberInfo is not null && SecondNumberInfo is not null; }
    }

    /// <summary>
    /// Until both legs are priced, the label is just the submit text. After that it appends the
    /// combined rate formatted in the user's currency and culture, for example rates of 0.05 and
    /// 0.15 appear as a 0.20 per-minute price.
    /// </summary>
    private string PlaceCallLabel
    {
        get
        {
            if (FirstNumberInfo is null || SecondNumberInfo is null || UserProfile is null)
            {
                return CallbackResource.Submit;
            }
            decimal totalRatePerMinute = FirstNumberInfo.RatePerMinute + SecondNumberInfo.RatePerMinute;
            return $"{CallbackResource.Submit} ({CallbackResource.PlaceCallAt} {CurrencyUtil.ToFormattedString(totalRatePerMinute, UserProfile.Currency, BaseInfo.UserCulture, true)} {CallbackResource.PlaceCallPerMinute})";
        }
    }

    /// <summary>
    /// Modal shown when the balance cannot cover a call, either before submitting (zero talk time)
    /// or when the backend returns InsufficientCreditErrorCode. Confirming navigates to the
    /// buy-credit page; Escape closes it as canceled and leaves the page as it is.
    /// </summary>
    private async Task ShowCreditAlertDialog()
    {
        DialogParameters dialogParams = new()
        {
            { nameof(AlertDialog.AvatarClass), "callback__dialog-error-avatar" },
            { nameof(AlertDialog.IconDialog), "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M21.9,21.9L2.1,2.1L0.69,3.51l1.55,1.55C2.09,5.34,2.01,5.66,2.01,6L2,18c0,1.11,0.89,2,2,2h13.17l3.31,3.31L21.9,21.9z M4,12V8h1.17l4,4H4z M6.83,4H20c1.11,0,2,0.89,2,2v12c0,0.34-0.08,0.66-0.23,0.94L14.83,12H20V8h-9.17L6.83,4z\"/>" },
            { nameof(AlertDialog.IconColor), Color.Error },
            { nameof(AlertDialog.Title), CallbackResource.Sorry },
            { nameof(AlertDialog.TitleColor), Color.Error },
            { nameof(AlertDialog.Message), CallbackResource.InsufficientCredit },
            { nameof(AlertDialog.OkText), CallbackResource.BuyCredit }
        };
        DialogOptions callbackAlertModalOptions = new()
        {
            CloseOnEscapeKey = true,
            NoHeader = true
        };
        var creditDialog = await DialogService.ShowAsync<AlertDialog>(CallbackResource.CallbackTitle, dialogParams, callbackAlertModalOptions);
        var result = await creditDialog.Result;
        if (!result.Canceled)
        {
            NavigationManager.NavigateTo("financial/buy-credit", false, false);
        }
        // Runs after the dialog closes either way. Clearing the response stops RenderHeader from
        // matching the insufficient-credit case again and re-enables the submit button.
        InitCallResponse = null;
    }

    /// <summary>
    /// Connects the hub only when it is not already connected, then registers the four leg
    /// handlers. Every handler runs its work through InvokeAsync so that the state changes and
    /// StateHasChanged happen on the component's dispatcher rather than on the hub's thread.
    /// </summary>
    private async Task ConfigureCallbackHubEvents()
    {
        if (CallbackHubService.State is not Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected)
        {
            await CallbackHubService.InitializeAsync();
        }

        CallbackHubService.ConfigureOnFirstLegStatusChanged(async status =>
        {
            await InvokeAsync(async () =>
            {
                // A status string that cannot be parsed into CallStatusType falls back to the
                // enum's default, numeric 0, which renders with the default color and no progress.
                FirstNumberStatus = status.ToNullableEnum<CallStatusType>().GetValueOrDefault();
                // A first-leg status of 300 or more stops hub events for this call, while
                // InitCallResponse is kept so the panel can show Retry and New call.
                if ((int)FirstNumberStatus >= 300 && InitCallResponse is not null)
                {
                    await CallbackHubService.Unsubscribe((ulong)InitCallResponse.Data.CallbackId);
                }
                StateHasChanged();
            });
        });

        CallbackHubService.ConfigureOnSecondLegStatusChanged(async status =>
        {
            await InvokeAsync(() =>
            {
                SecondNumberStatus = status.ToNullableEnum<CallStatusType>().GetValueOrDefault();
                StateHasChanged();
            });
        });

        // First-leg hangup unsubscribes and then clears the response. The ClearResponse call
        // resets the Hangup status just assigned and hides the status panel, returning to the
        // form.
        CallbackHubService.ConfigureOnFirstLegHangupStatusChanged(async () =>
        {
            await InvokeAsync(async () =>
            {
                FirstNumberStatus = CallStatusType.Hangup;
                if (InitCallResponse is not null)
                {
                    await CallbackHubService.Unsubscribe((ulong)InitCallResponse.Data.CallbackId);
                    ClearResponse();
                }
                StateHasChanged();
            });
        });

        // Second-leg hangup only records the status. It does not unsubscribe or clear the call.
        CallbackHubService.ConfigureOnSecondLegHangupStatusChanged(async () =>
        {

            await InvokeAsync(() =>
            {
                SecondNumberStatus = CallStatusType.Hangup;
                StateHasChanged();
            });
        });

    }

    /// <summary>
    /// Maps a status to a color by numeric range: 150 gives Primary, 250 gives Success, 404 gives
    /// Error, and 0 or any negative value gives Default.
    /// </summary>
    private Color GetCallStatusColor(CallStatusType status)
    {
        return status switch
        {
            CallStatusType x when (int)x > 0 && (int)x < 200 => Color.Primary,
            CallStatusType x when (int)x >= 200 && (int)x < 300 => Color.Success,
            CallStatusType x when (int)x >= 300 => Color.Error,
            _ => Color.Default
        };
    }

    /// <summary>
    /// Renders LoadingWrapper around either the UnknownError retry view or the four-row grid.
    /// Sequence numbers restart at 0 inside each builder lambda and helper and must stay unique
    /// constants within that builder, because Blazor's diff matches frames by them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoadingWrapper>(0);
        builder.AddAttribute(1, "IsLoaded", IsLoaded);
        builder.AddAttribute(2, "HasError", HasError);
        builder.AddAttribute(3, "Error", Error);
        builder.AddAttribute(4, "ContentWrapper", (RenderFragment)(content =>
        {
            if (UnknownError)
            {
                content.OpenComponent<UnknownError>(5);
                // The retry view re-runs the whole initialization: profile, linked numbers and
                // hub.
                content.AddAttribute(6, "OnRetry", EventCallback.Factory.Create(this, OnInitializedAsync));
                content.CloseComponent();
                return;
            }

            content.OpenComponent<MudGrid>(7);
            content.AddAttribute(8, "Spacing", 0);
            content.AddAttribute(9, "ChildContent", (RenderFragment)(grid =>
            {
                RenderHeader(grid);
                RenderSummary(grid);
                RenderCallForm(grid);
                RenderCallStatus(grid);
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "Class", "d-flex justify-start pa-0 mb-4");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            // A low-credit warning is shown when the estimate is above 0 and below 120 seconds.
            // For example, a balance of 0.30 at 0.20 per minute gives 1.5 minutes, or 90 seconds.
            // This check comes first, so it takes precedence over any submission error in the
            // header.
            double talkSeconds = EstimatedTalkTime.TotalSeconds;
            if (talkSeconds > 0 && talkSeconds < 120)
            {
                item.OpenComponent<AlertMessage>(4);
                item.AddAttribute(5, "Error", new Error(AlertType.Warning, CallbackResource.LowCreditMessage));
                item.AddAttribute(6, "Class", "callback");
                item.AddAttribute(7, "Show", true);
                item.CloseComponent();
                return;
            }

            // The credit dialog is started from inside rendering without awaiting it, and the
            // header row is left empty for this case.
            if (InitCallResponse?.Error is not null && InitCallResponse.Error.Code == InsufficientCreditErrorCode)
            {
                _ = ShowCreditAlertDialog();
                return;
            }

            // For any other call result while both legs are priced, the response's own error is
            // passed to AlertMessage, which is shown only when that error's code is non-zero.
            if (InitCallResponse is not null && SubmitValidation)
            {
                item.OpenComponent<AlertMessage>(8);
                item.AddAttribute(9, "Show", InitCallResponse.Error!.Code != 0);
                item.AddAttribute(10, "Error", InitCallResponse.Error);
                item.AddAttribute(11, "Class", "callback");
                item.CloseComponent();
                return;
            }

            // Default header: a back arrow that navigates to "calls", hidden from the lg
            // breakpoint upward by d-lg-none, followed by the page title.
            item.OpenElement(12, "div");
            item.AddAttribute(13, "class", "d-flex align-center");
            item.OpenComponent<MudIcon>(14);
            item.AddAttribute(15, "Class", "d-flex d-lg-none mx-2 color-neutral--600 cursor-pointer");
            item.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("calls", false, false)));
            item.AddAttribute(17, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
            item.CloseComponent();
            item.OpenComponent<MudText>(18);
            item.AddAttribute(19, "Class", "callback_description typo__500--20 color-neutral--600");
            item.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, CallbackResource.CallbackTitle)));
            item.CloseComponent();
            item.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void RenderSummary(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudGrid>(3);
            item.AddAttribute(4, "Spacing", 2);
            item.AddAttribute(5, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(6);
                grid.AddAttribute(7, "xs", 12);
                grid.AddAttribute(8, "sm", 6);
                grid.AddAttribute(9, "ChildContent", (RenderFragment)(balance =>
                {
                    // The balance card and the talk-time card sit side by side from the sm
                    // breakpoint and stack on smaller screens.
                    balance.OpenComponent<UserBalance>(10);
                    balance.AddAttribute(11, "ProfileResponse", UserProfile);
                    balance.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(12);
                grid.AddAttribute(13, "xs", 12);
                grid.AddAttribute(14, "sm", 6);
                grid.AddAttribute(15, "ChildContent", (RenderFragment)(talkTime =>
                {
                    talkTime.OpenComponent<EstimateTalkTime>(16);
                    talkTime.AddAttribute(17, "EstimatedTalkTime", EstimatedTalkTime);
                    talkTime.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderCallForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudPaper>(3);
            item.AddAttribute(4, "Class", "mt-4 pa-4 rounded-12");
            item.AddAttribute(5, "Elevation", 0);
            item.AddAttribute(6, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(7);
                paper.AddAttribute(8, "Class", "d-flex align-stretch pa-2");
                paper.AddAttribute(9, "ChildContent", (RenderFragment)(form =>
                {
                    form.OpenComponent<MudItem>(10);
                    form.AddAttribute(11, "xs", 12);
                    form.AddAttribute(12, "ChildContent", (RenderFragment)(description =>
                    {
                        description.OpenComponent<MudText>(13);
                        description.AddAttribute(14, "Class", "callback_description callback__typo--description typo__400--14 color-neutral--600");
                        description.AddAttribute(15, "Align", Align.Left);
                        description.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, CallbackResource.Description)));
                        description.CloseComponent();
                    }));
                    form.CloseComponent();

                    form.OpenComponent<MudItem>(18);
                    form.AddAttribute(19, "xs", 12);
                    form.AddAttribute(20, "Class", "callback__first-leg");
                    form.AddAttribute(21, "tabindex", "1");
                    form.AddAttribute(22, "ChildContent", (RenderFragment)(leg =>
                    {
                        leg.OpenComponent<CallbackInput>(23);
                        leg.AddAttribute(24, "Name", "first-leg");
                        leg.AddAttribute(25, "IsDisabled", IsSubmitting);
                        leg.AddAttribute(26, "Title", CallbackResource.FirstLegNumber);
                        leg.AddAttribute(27, "RateInformationLabel", CallbackResource.CallRatePerMinute);
                        // The first leg is pre-filled only when the user has exactly one linked
                        // number. With none or several, it starts empty.
                        leg.AddAttribute(28, "DefaultPhoneNumber", LinkedPhoneNumbers.Count == 1 ? PhoneUtil.ToPhoneNumberFormat(LinkedPhoneNumbers[0].Number) : string.Empty);
                        // Both inputs receive the same lookup and phone book delegates and the
                        // linked numbers. They differ only in the callbacks they raise back into
                        // this component.
                        leg.AddAttribute(29, "FetchCallbackInfo", GetCallInfoAsync);
                        leg.AddAttribute(30, "AllCountries", Countries);
                        leg.AddAttribute(31, "UserCurrency", UserProfile?.Currency);
                        leg.AddAttribute(32, "UserCurrencySymbol", UserProfile?.CurrencySymbol);
                        leg.AddAttribute(33, "AuthorizedNumbers", LinkedPhoneNumbers);
                        leg.AddAttribute(34, "GetUserPhoneBookAsync", GetUserPhoneBookAsync);
                        leg.AddAttribute(35, "CallbackInfoReceivedEvent", EventCallback.Factory.Create<CallbackInfoResponse>(this, FirstNumberCallback));
                        leg.AddAttribute(36, "PhoneNumberChangedEvent", EventCallback.Factory.Create<string>(this, FirstNumberChanged));
                        // Keeps FirstNumberInput pointing at the rendered instance, so
                        // FirstNumberCallback can focus the next field and NewCall can clear it.
                        leg.AddComponentReferenceCapture(37, value => FirstNumberInput = (CallbackInput)value);
                        leg.CloseComponent();
                    }));
                    form.CloseComponent();

                    form.OpenComponent<MudItem>(38);
                    form.AddAttribute(39, "xs", 12);
                    form.AddAttribute(40, "Class", "callback__second-leg");
                    form.AddAttribute(41, "tabindex", "2");
                    form.AddAttribute(42, "ChildContent", (RenderFragment)(leg =>
                    {
                        leg.OpenComponent<CallbackInput>(43);
                        leg.AddAttribute(44, "Name", "second-leg");
                        // Only the destination input sets IsValidAllTypeNumber. The first-leg
                        // input uses the component's default value for it.
                        leg.AddAttribute(45, "IsValidAllTypeNumber", true);
                        leg.AddAttribute(46, "IsDisabled", IsSubmitting);
                        leg.AddAttribute(47, "Title", CallbackResource.DestinationLegNumber);
                        leg.AddAttribute(48, "RateInformationLabel", CallbackResource.CallRatePerMinute);
                        leg.AddAttribute(49, "FetchCallbackInfo", GetCallInfoAsync);
                        leg.AddAttribute(50, "AllCountries", Countries);
                        leg.AddAttribute(51, "UserCurrency", UserProfile?.Currency);
                        leg.AddAttribute(52, "UserCurrencySymbol", UserProfile?.CurrencySymbol);
                        leg.AddAttribute(53, "AuthorizedNumbers", LinkedPhoneNumbers);
                        leg.AddAttribute(54, "GetUserPhoneBookAsync", GetUserPhoneBookAsync);
                        leg.AddAttribute(55, "CallbackInfoReceivedEvent", EventCallback.Factory.Create<CallbackInfoResponse>(this, SecondNumberCallback));
                        leg.AddAttribute(56, "PhoneNumberChangedEvent", EventCallback.Factory.Create<string>(this, SecondNumberChanged));
                        leg.AddComponentReferenceCapture(57, value => SecondNumberInput = (CallbackInput)value);
                        leg.CloseComponent();
                    }));
                    form.CloseComponent();

                    form.OpenComponent<MudItem>(58);
                    form.AddAttribute(59, "xs", 12);
                    form.AddAttribute(60, "Class", "d-flex");
                    form.AddAttribute(61, "ChildContent", (RenderFragment)(submit =>
                    {
                        submit.OpenComponent<MudButton>(62);
                        submit.AddAttribute(63, "Class", "callback__submit-btn rounded-12");
                        submit.AddAttribute(64, "Color", Color.Primary);
                        submit.AddAttribute(65, "Variant", Variant.Filled);
                        submit.AddAttribute(66, "ButtonType", ButtonType.Submit);
                        submit.AddAttribute(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, InitCall));
                        submit.AddAttribute(68, "DropShadow", false);
                        submit.AddAttribute(69, "FullWidth", true);
                        // The button stays disabled until both legs are priced, while a submission
                        // is pending, and for as long as any call result is held. Cancel, New
                        // call, Retry, hangup or the credit dialog must clear the result before
                        // another call can be placed.
                        submit.AddAttribute(70, "Disabled", !SubmitValidation || IsSubmitting || InitCallResponse is not null);
                        submit.AddAttribute(71, "UserAttributes", new Dictionary<string, object> { { "name", "callback__submit-btn" } });
                        submit.AddAttribute(72, "ChildContent", (RenderFragment)(button =>
                        {
                            button.OpenComponent<MudText>(73);
                            button.AddAttribute(74, "Class", "callback__typo--button typo__700--16 color-base--white pa-2");
                            button.AddAttribute(75, "ChildContent", (RenderFragment)(text => text.AddContent(76, PlaceCallLabel)));
                            button.CloseComponent();
                            // While submitting, a spinner is drawn inside the button next to the
                            // label.
                            if (IsSubmitting)
                            {
                                button.OpenComponent<MudProgressCircular>(77);
                                button.AddAttribute(78, "Color", Color.Default);
                                button.AddAttribute(79, "Indeterminate", true);
                                button.AddAttribute(80, "Class", "loading-spinner");
                                button.CloseComponent();
                            }
                        }));
                        // Captures the rendered button for the FocusAsync calls in the leg
                        // callbacks. Those run only after the form has rendered, so this reference
                        // is already set by then.
                        submit.AddComponentReferenceCapture(81, value => SubmitButton = (MudButton)value);
                        submit.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws nothing until a call result exists. After that it shows both legs with connecting
    /// progress bars, and underneath one of three action sets chosen by the submission result and
    /// the leg statuses.
    /// </summary>
    private void RenderCallStatus(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            if (InitCallResponse is null)
            {
                return;
            }

            item.OpenComponent<MudPaper>(3);
            item.AddAttribute(4, "Class", "mt-4 pa-4 rounded-12");
            item.AddAttribute(5, "Elevation", 0);
            item.AddAttribute(6, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudPaper>(7);
                paper.AddAttribute(8, "Outlined", true);
                paper.AddAttribute(9, "Elevation", 0);
                paper.AddAttribute(10, "Class", "d-flex justify-center flex-grow-1 gap-1 pa-1 mb-4 callback__status-phone-main-paper");
                paper.AddAttribute(11, "ChildContent", (RenderFragment)(legs =>
                {
                    legs.OpenComponent<MudPaper>(12);
                    legs.AddAttribute(13, "Elevation", 0);
                    legs.AddAttribute(14, "Outlined", true);
                    legs.AddAttribute(15, "Class", "pa-1 mt-2 mb-2 callback__status-phone-paper");
                    // LegStatus captures the number and status at render time, so each new status
                    // from the hub redraws this card through StateHasChanged.
                    legs.AddAttribute(16, "ChildContent", LegStatus(FirstNumber, FirstNumberStatus));
                    legs.CloseComponent();

                    legs.OpenElement(17, "div");
                    legs.AddAttribute(18, "class", "d-flex align-center gap-1 mx-1");
                    legs.OpenComponent<MudProgressLinear>(19);
                    // The first bar is rotated 180 degrees so that it mirrors the second bar
                    // around the center icon.
                    legs.AddAttribute(20, "Style", "width: 45px;transform: rotate(180deg);");
                    legs.AddAttribute(21, "Color", Color.Primary);
                    // Each bar animates while its leg is above 0 and below 200, fills to 100 once
                    // the leg is in 200 to 299, and is empty otherwise, including at 300 or more.
                    legs.AddAttribute(22, "Indeterminate", (int)FirstNumberStatus < 200 && (int)FirstNumberStatus > 0);
                    legs.AddAttribute(23, "Value", (int)FirstNumberStatus >= 200 && (int)FirstNumberStatus < 300 ? 100d : 0d);
                    legs.CloseComponent();
                    legs.AddContent(24, (MarkupString)BrideMexIcons.BRIDEMEX_ICON);
                    legs.OpenComponent<MudProgressLinear>(25);
                    legs.AddAttribute(26, "Style", "width: 45px;");
                    legs.AddAttribute(27, "Color", Color.Primary);
                    legs.AddAttribute(28, "Indeterminate", (int)SecondNumberStatus < 200 && (int)SecondNumberStatus > 0);
                    legs.AddAttribute(29, "Value", (int)SecondNumberStatus >= 200 && (int)SecondNumberStatus < 300 ? 100d : 0d);
                    legs.CloseComponent();
                    legs.CloseElement();

                    legs.OpenComponent<MudPaper>(30);
                    legs.AddAttribute(31, "Elevation", 0);
                    legs.AddAttribute(32, "Outlined", true);
                    legs.AddAttribute(33, "Class", "rounded-12 pa-1 mt-2 mb-2 callback__status-phone-paper");
                    legs.AddAttribute(34, "ChildContent", LegStatus(SecondNumber, SecondNumberStatus));
                    legs.CloseComponent();
                }));
                paper.CloseComponent();

                // When the submission failed or either leg has reached 300 or more, the user is
                // offered Retry (resubmit with the same numbers) and New call (clear everything).
                if (!InitCallResponse!.Success || (int)FirstNumberStatus >= 300 || (int)SecondNumberStatus >= 300)
                {
                    paper.OpenComponent<MudGrid>(35);
                    paper.AddAttribute(36, "Spacing", 1);
                    paper.AddAttribute(37, "Class", "d-flex justify-center");
                    paper.AddAttribute(38, "ChildContent", (RenderFragment)(actions =>
                    {
                        actions.OpenComponent<MudItem>(39);
                        actions.AddAttribute(40, "xs", 6);
                        actions.AddAttribute(41, "sm", 6);
                        actions.AddAttribute(42, "ChildContent", (RenderFragment)(retry =>
                        {
                            retry.OpenComponent<MudButton>(43);
                            retry.AddAttribute(44, "Class", "callback__retry-btn rounded-12");
                            retry.AddAttribute(45, "Variant", Variant.Outlined);
                            retry.AddAttribute(46, "ButtonType", ButtonType.Submit);
                            retry.AddAttribute(47, "DropShadow", false);
                            retry.AddAttribute(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Retry));
                            retry.AddAttribute(49, "FullWidth", true);
                            retry.AddAttribute(50, "ChildContent", (RenderFragment)(button =>
                            {
                                button.OpenComponent<MudText>(51);
                                button.AddAttribute(52, "Class", "callback__typo--cancel pa-2");
                                button.AddAttribute(53, "ChildContent", (RenderFragment)(text => text.AddContent(54, CallbackResource.RetryCallback)));
                                button.CloseComponent();
                            }));
                            retry.CloseComponent();
                        }));
                        actions.CloseComponent();

                        actions.OpenComponent<MudItem>(55);
                        actions.AddAttribute(56, "xs", 6);
                        actions.AddAttribute(57, "sm", 6);
                        actions.AddAttribute(58, "ChildContent", (RenderFragment)(newCall =>
                        {
                            newCall.OpenComponent<MudButton>(59);
                            newCall.AddAttribute(60, "Class", "callback__new-btn rounded-12");
                            newCall.AddAttribute(61, "Color", Color.Primary);
                            newCall.AddAttribute(62, "Variant", Variant.Filled);
                            newCall.AddAttribute(63, "ButtonType", ButtonType.Submit);
                            newCall.AddAttribute(64, "DropShadow", false);
                            newCall.AddAttribute(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NewCall));
                            newCall.AddAttribute(66, "FullWidth", true);
                            newCall.AddAttribute(67, "ChildContent", (RenderFragment)(button =>
                            {
                                button.OpenComponent<MudText>(68);
                                button.AddAttribute(69, "Class", "callback__typo--button pa-2");
                                button.AddAttribute(70, "ChildContent", (RenderFragment)(text => text.AddContent(71, CallbackResource.NewCallback)));
                                button.CloseComponent();
                            }));
                            newCall.CloseComponent();
                        }));
                        actions.CloseComponent();
                    }));
                    paper.CloseComponent();
                    return;
                }

                // While the first leg is still below 200, only Cancel is offered, and it is
                // disabled during a pending cancel request.
                if ((int)FirstNumberStatus < 200)
                {
                    paper.OpenComponent<MudButton>(72);
                    paper.AddAttribute(73, "Class", "callback__cancel-btn rounded-12");
                    paper.AddAttribute(74, "Variant", Variant.Outlined);
                    paper.AddAttribute(75, "ButtonType", ButtonType.Submit);
                    paper.AddAttribute(76, "DropShadow", false);
                    paper.AddAttribute(77, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                    paper.AddAttribute(78, "Disabled", _isCancelBtnDisable);
                    paper.AddAttribute(79, "FullWidth", true);
                    paper.AddAttribute(80, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<MudText>(81);
                        button.AddAttribute(82, "Class", "callback__typo--cancel pa-2 color-error--700");
                        button.AddAttribute(83, "ChildContent", (RenderFragment)(text => text.AddContent(84, CallbackResource.CancelCallback)));
                        button.CloseComponent();
                    }));
                    paper.CloseComponent();
                    return;
                }

                // Remaining case: the first leg is in 200 to 299 and neither leg has failed, so
                // only New call is offered.
                paper.OpenComponent<MudButton>(85);
                paper.AddAttribute(86, "Class", "callback__new-btn rounded-12 mb-2");
                paper.AddAttribute(87, "Color", Color.Primary);
                paper.AddAttribute(88, "Variant", Variant.Filled);
                paper.AddAttribute(89, "ButtonType", ButtonType.Submit);
                paper.AddAttribute(90, "DropShadow", false);
                paper.AddAttribute(91, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NewCall));
                paper.AddAttribute(92, "FullWidth", true);
                paper.AddAttribute(93, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<MudText>(94);
                    button.AddAttribute(95, "Class", "callback__typo--button pa-2");
                    button.AddAttribute(96, "ChildContent", (RenderFragment)(text => text.AddContent(97, CallbackResource.NewCallback)));
                    button.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds one leg's card: an avatar, the number as entered, and the status text from
    /// ToDescriptionString, colored by its numeric range through GetCallStatusColor.
    /// </summary>
    private RenderFragment LegStatus(string number, CallStatusType status) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-grow-1 align-center");
        builder.OpenComponent<MudIcon>(2);
        builder.AddAttribute(3, "Icon", BrideMexIcons.PERSON_AVATAR);
        builder.AddAttribute(4, "Class", "mx-1");
        builder.CloseComponent();
        builder.OpenComponent<MudGrid>(5);
        builder.AddAttribute(6, "Spacing", 1);
        builder.AddAttribute(7, "Class", "flex-grow-1 pa-1");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(9);
            grid.AddAttribute(10, "xs", 12);
            grid.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(12);
                item.AddAttribute(13, "Class", "color-neutral--800 typo__400--12");
                item.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, number)));
                item.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(16);
            grid.AddAttribute(17, "xs", 12);
            grid.AddAttribute(18, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(19);
                item.AddAttribute(20, "Color", GetCallStatusColor(status));
                item.AddAttribute(21, "Class", "typo__400--12");
                item.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, status.ToDescriptionString())));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    };
}
