/*
 * Simulates starting and cancelling callbacks and reading the phone book. Starting a callback
 * normalises the first leg's number and matches it against a fixed set of numbers. Each of those
 * numbers produces a failed response with its own error code and message, and any other number
 * succeeds with callback id 1, with no delay. Cancel and phone-book calls wait one second, and the
 * phone book comes from CallbackFakeData.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    public class FakeCallbackService : ICallbackService
    {
        public async Task<ApiResponseBase<CallbackResponse>> InitCallbackAsync(CallbackRequest request)
        {
            // Spaces, hyphens and parentheses are removed so formatted input still matches the
            // cases below, e.g. "+6012 (123) 456-1" becomes "+60121234561"; other characters, such
            // as dots, stay in and miss every case.
            var phoneNumber = request.FirstCallbackLeg.Replace(" ", string.Empty);
            phoneNumber = phoneNumber.Replace("-", string.Empty);
            phoneNumber = phoneNumber.Replace("(", string.Empty);
            phoneNumber = phoneNumber.Replace(")", string.Empty);

            // Starts as a failure with an empty Error, so each matching case only fills in code
            // and message; the default branch sets Success and adds the data.
            var response = new ApiResponseBase<CallbackResponse>
                                { Success = false, Error = new Error() };

            switch (phoneNumber)
            {
                case "+60121234561":
                    response.Error.Code = 16994102;
                    response.Error.Message = "Insufficient credit to callback.";
                    break;
                case "+60121234562":
                    response.Error.Code = 16994105;
                    response.Error.Message = "Account has reached usage limit.";
                    break;
                case "+60121234563":
                    response.Error.Code = 16994106;
                    response.Error.Message = "Rate calculation failed.";
                    break;
                case "+60121234564":
                    response.Error.Code = 16994107;
                    response.Error.Message = "Callback execution failed.";
                    break;
                case "+60121234565":
                    response.Error.Code = 16994108;
                    response.Error.Message = "Trunk not found.";
                    break;
                case "+60121234566":
                    response.Error.Code = 16994600;
                    response.Error.Message = "An Internal server error occured.";
                    break;
                default:
                    response.Success = true;
                    response.Data = new CallbackResponse { CallbackId = 1 };
                    break;
            }

            return await Task.FromResult(response);
        }

        /// <summary>
        /// The id is not checked; every cancel succeeds with an empty response.
        /// </summary>
        public async Task<ApiResponseBase<CancelCallbackResponse>> CancelCallbackAsync(long callbackId)
        {
            await Task.Delay(1000);
            return new ApiResponseBase<CancelCallbackResponse>
            {
                Success = true,
                Data = new CancelCallbackResponse()
            };
        }

        public async Task<ApiResponseBase<PhoneBookResponse>> GetUserPhoneBookAsync()
        {
            await Task.Delay(1000);
            return CallbackFakeData.GetUserPhoneBookResponse();
        }
    }
}
