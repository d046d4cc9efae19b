/*
 * Imitates linked phone number management, keeping an OTP attempt counter and a request counter on
 * the instance so that repeated calls return changing values. Requesting an OTP resets the
 * attempts to five and adds one to the request count, and each verification then spends one
 * attempt. The remaining calls forward to LinkedNumberFakeData after a short delay.
 */
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeLinkedPhoneNumberService : ILinkedPhoneNumbersService
{
    private int _remainingAttempts = 5;
    private int _requestCount = 9;

    public async Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>> GetLinkedPhoneNumbersAsync()
    {
        return await LinkedNumberFakeData.GetAuthorizedNumbersAsync();
    }

    public async Task<ApiResponseBase<OtpResponse>> VerifyOtpAsync(string otp)
    {
        await Task.Delay(300);
        // Every verification spends an attempt whatever the code: right after a request, the first
        // call reports 4 remaining and the fifth reports 0.
        _remainingAttempts--;
        var error = new Dictionary<string, string>
        {
            { "remainingAttempts", _remainingAttempts.ToString() },
            { "maximumFailedAttempts", "5" }
        };
        var response = LinkedNumberFakeData.GetOtpResponse(otp);
        // The counts replace whatever error values the fake response held, so GetOtpResponse must
        // return a response whose Error is not null.
        response.Error.Values = error!;
        return response;
    }

    public async Task<ApiResponseBase<OtpResultDto>> RequestOtpAsync(string phoneNumber)
    {
        await Task.Delay(300);
        // The count starts at 9, so the first request reports 10.
        _requestCount++;
        var response = LinkedNumberFakeData.AddPhoneNumberResponse(phoneNumber);
        response.Data!.RequestsCount = _requestCount;
        _remainingAttempts = 5;
        return response;
    }

    public async Task<ApiResponseBase<DeleteLinkedPhoneNumberResponse>> DeleteLinkedPhoneNumberAsync(long id)
    {
        await Task.Delay(300);
        var response = LinkedNumberFakeData.DeletePhoneNumberResponse();
        return response;
    }

    public async Task<ApiResponseBase<ReorderLinkedPhoneNumbersResponse>> ReorderLinkedPhoneNumbersAsync(
        UpdatePhoneNumberRequest request)
    {
        await Task.Delay(300);
        var response = LinkedNumberFakeData.UpdatePhoneNumberListResponse();
        return response;
    }
}
