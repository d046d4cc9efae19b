/*
 * Serves the linked phone numbers page. The routed component wraps a list component in the
 * dashboard shell and the calls submenu. It passes the list a country string plus five delegates
 * over the injected linked phone numbers service. The delegates cover listing, requesting and
 * verifying a one-time code, reordering and deleting, and each forwards to one service call
 * without touching the response.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Common.SubMenu;
using BrideMex.SharedUI.Components.LinkedPhoneNumber;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize]
public class LinkedPhoneNumber : ComponentBase {
    protected const string ROUTE = "calls/phone-linked";

    [Inject]
    ILinkedPhoneNumbersService? LinkedPhoneNumbersService { get; set; }

    /// <summary>
    /// Passed to the child as CurrentCountry on each render; it starts as an empty string.
    /// </summary>
    string CurrentCountry { get; set; } = string.Empty;

    /// <summary>
    /// What the child calls authorized numbers comes from the same linked-number listing the
    /// callback page hands to its own child.
    /// </summary>
    async Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>>
        GetAuthorizedNumbersAsync() {
        return await LinkedPhoneNumbersService!.GetLinkedPhoneNumbersAsync();
    }

    /// <summary>
    /// The string received is a one-time code. It goes to VerifyOtpAsync to be checked, not sent
    /// out.
    /// </summary>
    async Task<ApiResponseBase<OtpResponse>> SendOtpAsync(string otp) {
        return await LinkedPhoneNumbersService!.VerifyOtpAsync(otp);
    }

    /// <summary>
    /// Adding a number here only asks the service for a one-time code for that number; checking a
    /// code is the separate SendOtpAsync path.
    /// </summary>
    async Task<ApiResponseBase<OtpResultDto>> AddPhoneNumberAsync(string phoneNumber) {
        return await LinkedPhoneNumbersService!.RequestOtpAsync(phoneNumber);
    }

    /// <summary>
    /// Exposed as UpdatePhoneNumberListAsync; the request is handed to the service's reorder call.
    /// </summary>
    async Task<ApiResponseBase<ReorderLinkedPhoneNumbersResponse>>
        UpdatePhoneNumberListAsync(UpdatePhoneNumberRequest request) {
        return await LinkedPhoneNumbersService!.ReorderLinkedPhoneNumbersAsync(request);
    }

    /// <summary>
    /// Takes the linked number's long id and forwards it to the delete call.
    /// </summary>
    async Task<ApiResponseBase<DeleteLinkedPhoneNumberResponse>> DeletePhoneNumberAsync(
        long id
    ) {
        return await LinkedPhoneNumbersService!.DeleteLinkedPhoneNumberAsync(id);
    }

    /// <summary>
    /// Same shell layout as the callback page: five nested elements and fixed sequence numbers. The
    /// parameter names must match the child's properties, or rendering fails.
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
            body.OpenComponent<LinkedPhoneNumbers>(14);
            body.AddComponentParameter(15, "CurrentCountry", CurrentCountry);
            body.AddComponentParameter(16, "GetAuthorizedNumbersAsync",
                new Func<Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>>>(GetAuthorizedNumbersAsync));
            body.AddComponentParameter(17, "SendOtpAsync",
                new Func<string, Task<ApiResponseBase<OtpResponse>>>(SendOtpAsync));
            body.AddComponentParameter(18, "AddPhoneNumberAsync",
                new Func<string, Task<ApiResponseBase<OtpResultDto>>>(AddPhoneNumberAsync));
            body.AddComponentParameter(19, "DeletePhoneNumberAsync",
                new Func<long, Task<ApiResponseBase<DeleteLinkedPhoneNumberResponse>>>(DeletePhoneNumberAsync));
            body.AddComponentParameter(20, "UpdatePhoneNumberListAsync",
                new Func<UpdatePhoneNumberRequest, Task<ApiResponseBase<ReorderLinkedPhoneNumbersResponse>>>(UpdatePhoneNumberListAsync));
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
