/*
 * Runs a Blazor component that lets a user view, add, delete and reorder linked phone numbers
 * through three views: a list, an add-number form and a one-time-code check. Every server call
 * arrives as a delegate parameter from the parent. Each handler wraps its call in try/catch,
 * copies the result into private state (the list, OTP counters, Error, HasError, UnknownError,
 * IsLoaded) and calls StateHasChanged so the hand-built render tree redraws. Mode picks the child
 * view. A successful add request moves to the code view, and a verified code returns to the list
 * and reloads it.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using RESTCountries.NET.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Utilities;

namespace BrideMex.SharedUI.Components.LinkedPhoneNumber;

public class LinkedPhoneNumbers : ComponentBase
{
    #region DI
    [Inject] private ILogger<LinkedPhoneNumbers> Logger { get; set; } = null!;
    [Inject] private IState<ProfileState> ProfileState { get; set; } = null!;
    [Inject] private IState<TokenInfoState> TokenInfoState { get; set; } = null!;
    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
    [Inject] private ToastUtil ToastUtil { get; set; } = null!;
    #endregion

    #region Parameters
    /// <summary>
    /// The delegates are invoked without a null check, each inside a try block, so one left unset
    /// by the parent shows up as UnknownError, not as an unhandled exception.
    /// </summary>
    [Parameter] public Func<Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>>> GetAuthorizedNumbersAsync { get; set; }
    [Parameter] public Func<string, Task<ApiResponseBase<OtpResultDto>>> AddPhoneNumberAsync { get; set; }
    [Parameter] public Func<UpdatePhoneNumberRequest, Task<ApiResponseBase<ReorderLinkedPhoneNumbersResponse>>> UpdatePhoneNumberListAsync { get; set; }
    [Parameter] public Func<long, Task<ApiResponseBase<DeleteLinkedPhoneNumberResponse>>> DeletePhoneNumberAsync { get; set; }
    [Parameter] public Func<string, Task<ApiResponseBase<OtpResponse>>> SendOtpAsync { get; set; }
    /// <summary>
    /// Forwarded unchanged to the add-number form as its DefaultCountryCode.
    /// </summary>
    [Parameter] public string CurrentCountry { get; set; } = string.Empty;
    #endregion

    #region Props
    /// <summary>
    /// Any value other than AddNumber or Otp renders the list, because the switch in BuildContent
    /// sends it to the default branch.
    /// </summary>
    private LinkedPhoneNumberMode Mode { get; set; } = LinkedPhoneNumberMode.NumberList;
    /// <summary>
    /// When set, this overrides Mode: BuildContent shows only the retry alert. Only
    /// OnInitializedAsync clears it, so retrying is the way back.
    /// </summary>
    private bool UnknownError { get; set; } = false;
    private bool IsLoaded { get; set; } = false;
    private bool HasError { get; set; } = false;
    private Error Error { get; set; } = new Error();
    /// <summary>
    /// Built from the same Ttl as OtpTtl, in seconds; a Ttl of 120 gives 00:02:00.
    /// </summary>
    private TimeSpan OtpTryLimitTime { get; set; } = TimeSpan.Zero;
    private List<Country> CountryList { get; set; } = new List<Country>();
    private string PhoneNumber { get; set; } = string.Empty;
    private int OtpTryCount { get; set; }
    private int OtpTryLimit { get; set; }
    private int OtpTtl { get; set; }
    private List<LinkedPhoneNumberModel> LinkedPhoneNumberList { get; set; } = new List<LinkedPhoneNumberModel>();
    #endregion

    private IDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Also used as the retry callback of the unknown-error alert, which is why UnknownError is
    /// reset before reloading. HasError is not reset here, so an earlier server error stays visible
    /// after a retry.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        IsLoaded = true;
        UnknownError = false;

        // The country list is loaded once per initialisation and handed to the add-number form.
        CountryList = CountryUtil.GetAll();

        await LoadLinkedPhoneNumbers();
    }

    /// <summary>
    /// Given to the add-number form as its submit delegate. It returns the server response either
    /// way, so the form can react to failures itself. If the call throws, it returns a
    /// default-constructed response and the view switches to the unknown-error alert.
    /// </summary>
    protected async Task<ApiResponseBase<OtpResultDto>> OtpRequestAction(string phoneNumber)
    {
        ApiResponseBase<OtpResultDto> response = new ApiResponseBase<OtpResultDto>();
        try
        {
            response = await AddPhoneNumberAsync(phoneNumber);
            if (response.Success)
            {
                Mode = LinkedPhoneNumberMode.Otp;
                PhoneNumber = phoneNumber;
                OtpTtl = response.Data.Ttl;
                OtpTryCount = response.Data.RequestsCount;
                // The limit time and the TTL both come from Ttl. OtpTryCount and OtpTryLimit carry
                // the used and allowed request counts to the code view.
                OtpTryLimitTime = TimeSpan.FromSeconds(response.Data.Ttl);
                OtpTryLimit = response.Data.RateLimit.Count;
                HasError = false;
            }
            else
            {
                Error = response.Error;
                // Substitutes the server-supplied due date into the error text before the loading
                // wrapper shows it.
                CheckDueDateOnError();
                HasError = true;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while getting otp code");
            UnknownError = true;
        }

        StateHasChanged();
        return response;
    }

    /// <summary>
    /// BackAction has already switched to the list and re-rendered, so the list shows at once and
    /// is redrawn again once the reload finishes.
    /// </summary>
    protected async Task SuccessAction()
    {
        BackAction(LinkedPhoneNumberMode.NumberList);
        ToastUtil.ShowSingleLineSuccess(LinkedPhoneNumberResource.AddNumberSuccessMessage, 0);
        await LoadLinkedPhoneNumbers();
        StateHasChanged();
    }

    /// <summary>
    /// On success it returns to the list and reloads it. On a failed response Mode stays Otp and
    /// HasError is cleared, so the code view shows the returned response instead of the wrapper's
    /// error.
    /// </summary>
    protected async Task<ApiResponseBase<OtpResponse>> SubmitOtpCode(string otp)
    {
        try
        {
            var response = await SendOtpAsync(otp);
            if (response.Success)
            {
                Mode = LinkedPhoneNumberMode.NumberList;
                await LoadLinkedPhoneNumbers();
            }

            HasError = false;
            return response;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while submitting otp code");
            UnknownError = true;
            StateHasChanged();
            return new ApiResponseBase<OtpResponse>();
        }
    }

    /// <summary>
    /// Returns true only when the server reports success. The list child can use this to decide
    /// whether to drop the row.
    /// </summary>
    protected async Task<bool> DeleteAction(LinkedPhoneNumberModel model)
    {
        try
        {
            HasError = false;
            IsLoaded = false;
            // Renders with IsLoaded false before awaiting, so the spinner shows while the delete
            // is in flight.
            StateHasChanged();

            var response = await DeletePhoneNumberAsync(model.Id);

            IsLoaded = true;
            if (response.Success)
            {
                LinkedPhoneNumberList.Remove(model);
                // Orders are renumbered as a gapless 0-based sequence after the removal, matching the
                // list positions the reorder reads them as. This runs only on
                // local state; the server is not sent the new orders here.
                for (int i = 0; i < LinkedPhoneNumberList.Count; i++)
                {
                    LinkedPhoneNumberList[i].Order = i;
                }

                HasError = false;
            }
            else
            {
                Error = response.Error;
                HasError = true;
            }

            StateHasChanged();
            return HasError == false;
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while deleting phone number");
            UnknownError = true;
            IsLoaded = true;
            StateHasChanged();
            return false;
        }
    }

    /// <summary>
    /// The caller's list becomes the component's list only after the server accepts it. On failure
    /// or exception the previous order stays.
    /// </summary>
    protected async Task UpdateAction(List<LinkedPhoneNumberModel> updatedList)
    {
        try
        {
            IsLoaded = false;
            StateHasChanged();

            var request = new UpdatePhoneNumberRequest
            {
                Orders = updatedList
            };

            var response = await UpdatePhoneNumberListAsync(request);
            IsLoaded = true;

            if (response.Success)
            {
                LinkedPhoneNumberList = updatedList;
                HasError = false;
            }
            else
            {
                Error = response.Error;
                HasError = true;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while updating phone number list");
            UnknownError = true;
            IsLoaded = true;
        }

        StateHasChanged();
    }

    /// <summary>
    /// Same request as OtpRequestAction but leaves Mode unchanged. It is used by the code view to
    /// ask for a fresh code while staying on that screen.
    /// </summary>
    protected async Task<ApiResponseBase<OtpResultDto>> NewOtpRequest(string phoneNumber)
    {
        ApiResponseBase<OtpResultDto> response = new ApiResponseBase<OtpResultDto>();
        try
        {
            response = await AddPhoneNumberAsync(phoneNumber);
            if (response.Success)
            {
                PhoneNumber = phoneNumber;
                OtpTtl = response.Data.Ttl;
                OtpTryCount = response.Data.RequestsCount;
                OtpTryLimitTime = TimeSpan.FromSeconds(response.Data.Ttl);
                OtpTryLimit = response.Data.RateLimit.Count;
                HasError = false;
            }
            else
            {
                Error = response.Error;
                CheckDueDateOnError();
                HasError = true;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while getting otp code");
            UnknownError = true;
        }

        StateHasChanged();
        return response;
    }

    /// <summary>
    /// Replaces the __dueDate__ placeholder in Error.Message with the "dueDate" entry from
    /// Error.Values, formatted as day/month/year hours:minutes. If the entry is missing or
    /// DateTime.TryParse (current culture) rejects it, the message stays as it is.
    /// </summary>
    protected void CheckDueDateOnError()
    {
        if (Error.Values is null) { return; }

        if (Error.Values.TryGetValue("dueDate", out string? dueDate) && DateTime.TryParse(dueDate, out DateTime date))
        {
            Error.Message = Error.Message.Replace("__dueDate__", date.ToString("dd/MM/yyyy HH:mm"));
        }
    }

    /// <summary>
    /// Does nothing for profiles not marked as authenticated. Failures of the JavaScript call are
    /// only logged, not shown.
    /// </summary>
    protected async Task OpenChat()
    {
        try
        {
            if (ProfileState.Value.IsForAuthenticatedUser)
            {
                string name = ProfileState.Value.FirstName + " " + ProfileState.Value.LastName;
                string email = ProfileState.Value.Email;
                string phone = ProfileState.Value.Phone;
                string gpn = TokenInfoState.Value.Gpn;
                // The token's business flag is turned into the literal "Business" or "Personal"
                // passed to the script.
                string userType = TokenInfoState.Value.IsBusinessUser ? "Business" : "Personal";
                await JsRuntime.InvokeVoidAsync("OpenChat", name, email, phone, gpn, userType);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in loading admin chat");
        }
    }

    /// <summary>
    /// Does not call StateHasChanged itself; callers re-render afterwards, or the lifecycle does
    /// after initialisation. A failed load keeps the previous list. A successful one does not clear
    /// HasError.
    /// </summary>
    private async Task LoadLinkedPhoneNumbers()
    {
        IsLoaded = false;
        
        try
        {
            var response = await GetAuthorizedNumbersAsync();
            if (response.Success)
            {
                LinkedPhoneNumberList = response.Data.Items;
            }
            else
            {
                Error = response.Error;
                HasError = true;
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error while loading linked phone numbers");
            UnknownError = true;
        }
        IsLoaded = true;
    }

    /// <summary>
    /// Clearing HasError here keeps an error from one view from covering the next one.
    /// </summary>
    private void BackAction(LinkedPhoneNumberMode mode)
    {
        Mode = mode;
        HasError = false;
        StateHasChanged();
    }

    /// <summary>
    /// All content goes inside LoadingWrapper, which gets the loading and error flags. The sequence
    /// numbers are fixed literals, unique across this method and BuildContent, so Blazor's diffing
    /// can match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoadingWrapper>(0);
        builder.AddComponentParameter(1, "IsLoaded", IsLoaded);
        builder.AddComponentParameter(2, "HasError", HasError);
        builder.AddComponentParameter(3, "Error", Error);
        builder.AddComponentParameter(4, "Class", "linked-numbers__spinner");
        // Passed as a RenderFragment, so BuildContent runs only when the wrapper renders its
        // content.
        builder.AddAttribute(5, "ContentWrapper", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        if (UnknownError)
        {
            builder.OpenComponent<BrideMex.SharedUI.Components.Common.Alert.UnknownError>(6);
            // Retry re-runs OnInitializedAsync, which clears UnknownError and reloads the list.
            builder.AddComponentParameter(7, "OnRetry", EventCallback.Factory.Create(this, new Func<Task>(OnInitializedAsync)));
            builder.CloseComponent();
            return;
        }

        switch (Mode)
        {
            case LinkedPhoneNumberMode.AddNumber:
                builder.OpenComponent<AddPhoneNumber<LinkedPhoneNumberMode>>(8);
                // The mode the form sends back is ignored; leaving the add form always returns to
                // the list.
                builder.AddComponentParameter(9, "BackAction", EventCallback.Factory.Create<LinkedPhoneNumberMode>(this, _ => BackAction(LinkedPhoneNumberMode.NumberList)));
                builder.AddComponentParameter(10, "DefaultCountryCode", CurrentCountry);
                builder.AddComponentParameter(11, "AddPhoneNumberAsync", new Func<string, Task<ApiResponseBase<OtpResultDto>>>(OtpRequestAction));
                builder.AddComponentParameter(12, "CountryList", CountryList);
                builder.AddComponentParameter(13, "Title", LinkedPhoneNumberResource.EnterPhoneNumber);
                builder.AddComponentParameter(14, "Label", LinkedPhoneNumberResource.PhoneNumber);
                builder.AddComponentParameter(15, "Description", LinkedPhoneNumberResource.EnterPhoneNumberDescription);
                builder.AddComponentParameter(16, "BtnTxt", LinkedPhoneNumberResource.Submit);
                builder.AddComponentParameter(17, "Class", "pa-4");
                builder.CloseComponent();
                return;
            case LinkedPhoneNumberMode.Otp:
                builder.OpenComponent<OtpVerification>(18);
                // Unlike the add form, the code view's chosen mode is passed straight to
                // BackAction.
                builder.AddComponentParameter(19, "BackAction", EventCallback.Factory.Create<LinkedPhoneNumberMode>(this, new Action<LinkedPhoneNumberMode>(BackAction)));
                builder.AddComponentParameter(20, "VerifyOtpCodeAsync", new Func<string, Task<ApiResponseBase<OtpResponse>>>(SubmitOtpCode));
                builder.AddComponentParameter(21, "NewOtpRequestAsync", new Func<string, Task<ApiResponseBase<OtpResultDto>>>(NewOtpRequest));
                builder.AddComponentParameter(22, "SuccessAction", EventCallback.Factory.Create(this, new Func<Task>(SuccessAction)));
                // The code view expects six-digit codes.
                builder.AddComponentParameter(23, "OtpLength", 6);
                builder.AddComponentParameter(24, "OtpTryCount", OtpTryCount);
                builder.AddComponentParameter(25, "OtpTryLimit", OtpTryLimit);
                builder.AddComponentParameter(26, "OtpTryLimitTime", OtpTryLimitTime);
                builder.AddComponentParameter(27, "OpenChat", EventCallback.Factory.Create(this, new Func<Task>(OpenChat)));
                builder.AddComponentParameter(28, "Ttl", OtpTtl);
                builder.AddComponentParameter(29, "OtpReceiver", PhoneNumber);
                builder.CloseComponent();
                return;
            default:
                builder.OpenComponent<LinkedNumbersList>(30);
                // The component's own list instance is passed, so the renumbering in DeleteAction
                // is visible to the child on the next render.
                builder.AddComponentParameter(31, "AuthorizedNumbers", LinkedPhoneNumberList);
                builder.AddComponentParameter(32, "BackAction", EventCallback.Factory.Create<LinkedPhoneNumberMode>(this, new Action<LinkedPhoneNumberMode>(BackAction)));
                builder.AddComponentParameter(33, "DeletePhoneNumberAction", new Func<LinkedPhoneNumberModel, Task<bool>>(DeleteAction));
                // Reordering goes through an EventCallback, so Blazor re-renders this component
                // after UpdateAction completes, on top of its explicit StateHasChanged.
                builder.AddComponentParameter(34, "UpdatePhoneNumberListAction", EventCallback.Factory.Create<List<LinkedPhoneNumberModel>>(this, new Func<List<LinkedPhoneNumberModel>, Task>(UpdateAction)));
                builder.CloseComponent();
                return;
        }
    }
}
