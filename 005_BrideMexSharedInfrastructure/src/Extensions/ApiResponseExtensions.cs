/*
 * Turns an exception caught around a client call into a failed response with an error code, a
 * frontend error category and a localized message. An ApiException with status 401 or 403 maps
 * straight to a permission code. Any other ApiException is classified by how its message starts.
 * Cancellation and every other exception type get fixed codes. The message text is looked up by
 * the code's name, and a positive HTTP status is appended to it; services call this in their catch
 * blocks before logging the resulting Error.
 */
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Common;
using BrideMex.Shared.Infrastructure.Resources;

namespace BrideMex.Shared.Infrastructure.Extensions;

public static class ApiResponseExtensions
{
    /// <summary>
    /// Always sets Success to false and replaces Error, while Data is left untouched. Because every
    /// branch below assigns both error and type, the compiler's definite-assignment check holds for
    /// the object built afterwards.
    /// </summary>
    public static void SetExceptionResult(this ApiResponseBase response, Exception exception)
    {
        response.Success = false;

        ClientCommonErrorCodes error;
        FrontendErrorType type;

        switch (exception)
        {
            case ApiException apiEx:
                // Status codes are tested before any message text, so a 401 or 403 ApiException
                // never reaches the prefix checks.
                switch (apiEx.StatusCode)
                {
                    case 401:
                        error = ClientCommonErrorCodes.Unauthorized;
                        type = FrontendErrorType.PermissionError;
                        break;

                    case 403:
                        error = ClientCommonErrorCodes.Forbidden;
                        type = FrontendErrorType.PermissionError;
                        break;

                    default:
                        // Prefixes are tried in order and the first match wins; an ApiException
                        // whose message matches none of them falls back to UnknownError.
                        if (apiEx.Message.StartsWith("Response was null which was not expected"))
                        {
                            error = ClientCommonErrorCodes.ResponseBodyIsEmpty;
                            type = FrontendErrorType.OtherError;
                        }
                        else if (apiEx.Message.StartsWith("Could not deserialize the response body"))
                        {
                            error = ClientCommonErrorCodes.DeserializationFailed;
                            type = FrontendErrorType.PermissionError;
                        }
                        else if (apiEx.Message.StartsWith("The HTTP status code of the response was not expected"))
                        {
                            error = ClientCommonErrorCodes.HttpStatusCodeIsNotSuccess;
                            type = FrontendErrorType.OtherError;
                        }
                        else
                        {
                            error = ClientCommonErrorCodes.UnknownError;
                            type = FrontendErrorType.PermissionError;
                        }

                        break;
                }

                break;

            // Also catches TaskCanceledException, since it derives from
            // OperationCanceledException, for example when an HttpClient request times out.
            case OperationCanceledException:
                type = FrontendErrorType.PermissionError;
                error = ClientCommonErrorCodes.OperationCanceled;
                break;

            default:
                type = FrontendErrorType.PermissionError;
                error = ClientCommonErrorCodes.UnknownError;
                break;
        }

        // Code is the enum's numeric value, and the resource key is the member name, so Forbidden
        // is looked up as "Forbidden". A missing key falls back to UnknownError's text, and if
        // that is also missing, Message stays null.
        response.Error = new Error
        {
            Type = type,
            Code = (int)error,
            Message = CommonClientErrorResources.ResourceManager.GetString(error.ToString())
                      ?? CommonClientErrorResources.ResourceManager.GetString(
                          ClientCommonErrorCodes.UnknownError.ToString()),
        };

        // Append HTTP status code if available
        if (exception is ApiException api && api.StatusCode > 0)
        {
            // For example, a Forbidden text becomes "<text> (403)". If Message was null, string
            // concatenation treats null as empty, so the result is just " (403)".
            response.Error.Message += $" ({api.StatusCode})";
        }
    }
}
