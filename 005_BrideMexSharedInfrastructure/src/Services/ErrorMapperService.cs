/*
 * Turns an SDK error into the application Error: the code enum becomes an int, and the values are
 * kept. The message text is fetched from IErrorMessageService by the formatted code, with a
 * fallback to the default message when that lookup returns a blank string.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrideMex.Shared.Infrastructure.Services
{
    public partial class ErrorMapperService : IErrorMapperService
    {
        private readonly IErrorMessageService _errorMessageService;

        public ErrorMapperService(IErrorMessageService errorMessageService)
        {
            _errorMessageService = errorMessageService;
        }

        public virtual async ValueTask<Error> Map<TCode>(Error<TCode> sdkError) where TCode : Enum
        {
            var error = new Error {
                Type = MapErrorType(sdkError.Type),
                Code = Convert.ToInt32(sdkError.Code),
                Values = sdkError.Values,
            };

            var message = await _errorMessageService.GetMessageAsync(error.FormattedCode, sdkError.Values);

            if (!string.IsNullOrWhiteSpace(message))
            {
                // Placeholders are replaced again here; for example, "__count__" with Values
                // {count: "5"} becomes "5".
                error.Message = ReplaceErrorValues(message, error.Values);
            }
            else
            {
                error.Message = await _errorMessageService.GetMessageAsync("default_error_message", sdkError.Values);
                // A null default message becomes an empty string, so Message is never left null.
                error.Message ??= string.Empty;
            }

            return error;
        }

        private string ReplaceErrorValues(string message, IDictionary<string, string> values)
        {
            // A null values dictionary leaves the message unchanged, and a null message comes back
            // as an empty string.
            if (values == null || message == null) return message ?? string.Empty;
            foreach (var item in values)
            {
                message = message.Replace("__" + item.Key + "__", item.Value);
            }
            return message;
        }
    }
}
