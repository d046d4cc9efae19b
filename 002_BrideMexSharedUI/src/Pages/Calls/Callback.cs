/*
 * Serves the callback page. The routed component wraps a callback component in the dashboard shell
 * and the calls submenu, and gives it seven delegates that reach the injected services. Each
 * delegate only forwards to one service call. The child therefore decides when to load the
 * balance, user info, rates, linked numbers and phone book, and when to submit or cancel a
 * callback. The page holds no state besides the injected services.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Callback;
using BrideMex.SharedUI.Components.Common.SubMenu;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize]
public class Callback : ComponentBase {
    /// <summary>
    /// Kept const so it can appear in the Route attribute, which needs a compile-time constant;
    /// being protected, it is also visible to derived classes.
    /// </summary>
    protected const string ROUTE = "calls/callback";

    /// <summary>
    /// The six services are set by injection before the first render, and the null-forgiving calls
    /// below rely on that.
    /// </summary>
    [Inject]
    IWebUserInfoService? WebUserInfoService { get; set; }

    [Inject]
    IUserInfoService? UserInfoService { get; set; }

    [Inject]
    ICallService? CallService { get; set; }

    [Inject]
    ICallbackService? CallBackService { get; set; }

    [Inject]
    ILinkedPhoneNumbersService? LinkedPhoneNumbersService { get; set; }

    [Inject]
    IPlatformRatesService? PlatformRatesService { get; set; }

    /// <summary>
    /// Passed to the child as SubmitCallbackAsync, so a submit in the child starts the callback
    /// through the callback service.
    /// </summary>
    protected async Task<ApiResponseBase<CallbackResponse>> InitCallbackAsync(
        CallbackRequest callbackRequest
    ) {
        return await CallBackService!.InitCallbackAsync(callbackRequest);
    }

    /// <summary>
    /// Exposed to the child as GetCallInfoAsync. The callback info it returns comes from the
    /// platform rates service's callback rate lookup, not from the callback service.
    /// </summary>
    protected async Task<ApiResponseBase<CallbackInfoResponse>> GetCallBackInfoAsync(
        CallbackInfoRequest callbackInfoRequest
    ) {
        return await PlatformRatesService!.GetCallbackRateAsync(callbackInfoRequest);
    }

    protected async Task<
        ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>
    > GetLinkedPhoneNumbersAsync() {
        return await LinkedPhoneNumbersService!.GetLinkedPhoneNumbersAsync();
    }

    protected async Task<ApiResponseBase<CancelCallbackResponse>> CancelCallbackAsync(
        long callbackId
    ) {
        return await CallBackService!.CancelCallbackAsync(callbackId);
    }

    protected async Task<ApiResponseBase<BalanceModel>> GetBalanceAsync() {
        return await UserInfoService!.GetBalanceAsync();
    }

    /// <summary>
    /// Returns the service task as is instead of awaiting it; the child receives that task and
    /// awaits the result itself.
    /// </summary>
    protected Task<ApiResponseBase<WebUserInfoModel>> GetWebUserInfoAsync() {
        return WebUserInfoService!.GetWebUserInfoAsync();
    }

    protected Task<ApiResponseBase<PhoneBookResponse>> GetUserPhoneBookAsync() {
        return CallBackService!.GetUserPhoneBookAsync();
    }

    /// <summary>
    /// Five nested elements wrap the callback component, and the Close calls at the end unwind them
    /// innermost first. The sequence numbers stay fixed literals so render diffing can line frames
    /// up.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddAttribute(1, "Body", (RenderFragment)(body => {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenComponent<CallsMenu>(4);
            body.CloseComponent();
            body.AddMarkupContent(5, "\n        ");
            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "page-container");
            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "dash-content");
            body.OpenElement(10, "div");
            body.AddAttribute(11, "class", "d-flex");
            body.OpenElement(12, "div");
            body.AddAttribute(13, "class", "app__content--inner my-8 callback");
            body.OpenComponent<CallbackLegs>(14);
            // Parameter names are strings matched to the child's parameter properties when it
            // renders. Renaming either side without the other makes rendering fail.
            body.AddComponentParameter(15, "GetBalanceAsync",
                new Func<Task<ApiResponseBase<BalanceModel>>>(GetBalanceAsync));
            body.AddComponentParameter(16, "GetWebUserInfoAsync",
                new Func<Task<ApiResponseBase<WebUserInfoModel>>>(GetWebUserInfoAsync));
            body.AddComponentParameter(17, "GetCallInfoAsync",
                new Func<CallbackInfoRequest, Task<ApiResponseBase<CallbackInfoResponse>>>(GetCallBackInfoAsync));
            body.AddComponentParameter(18, "GetLinkedPhoneNumbersAsync",
                new Func<Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>>>(GetLinkedPhoneNumbersAsync));
            body.AddComponentParameter(19, "CancelCallbackAsync",
                new Func<long, Task<ApiResponseBase<CancelCallbackResponse>>>(CancelCallbackAsync));
            body.AddComponentParameter(20, "GetUserPhoneBookAsync",
                new Func<Task<ApiResponseBase<PhoneBookResponse>>>(GetUserPhoneBookAsync));
            body.AddComponentParameter(21, "SubmitCallbackAsync",
                new Func<CallbackRequest, Task<ApiResponseBase<CallbackResponse>>>(InitCallbackAsync));
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
