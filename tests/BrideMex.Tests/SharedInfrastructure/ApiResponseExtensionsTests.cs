/*
 * Tests how SetExceptionResult turns an exception into a failed response with a frontend error
 * code, type and message. An ApiException is classified first by its HTTP status and then by its
 * message text. A cancellation gets its own code.
 */
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Tests.SharedInfrastructure;

public class ApiResponseExtensionsTests
{
    /// <summary>
    /// 401 and 403 win whatever the message is. For 200, the null-body and deserialize messages
    /// give 902 and 903. The unexpected-status message gives 901. Status 0 with any other message
    /// gives 900, with no status in the text.
    /// </summary>
    [Theory]
    [InlineData(401, "whatever", 904, FrontendErrorType.PermissionError, "Unknown Error (401)")]
    [InlineData(403, "whatever", 905, FrontendErrorType.PermissionError, "Unknown Error (403)")]
    [InlineData(200, "Response was null which was not expected.", 902, FrontendErrorType.OtherError, "Response body is empty (200)")]
    [InlineData(200, "Could not deserialize the response body string as Response.", 903, FrontendErrorType.PermissionError, "Deserialisation failed (200)")]
    [InlineData(500, "The HTTP status code of the response was not expected (500).", 901, FrontendErrorType.OtherError, "Unknown Error (500)")]
    [InlineData(0, "something else", 900, FrontendErrorType.PermissionError, "Unknown Error")]
    public void ApiException_IsClassifiedByStatusThenMessage(int status, string message, int code, FrontendErrorType type, string text)
    {
        // Success starts true to show that the call sets it to false.
        var response = new ApiResponseBase { Success = true };
        response.SetExceptionResult(new ApiException(message, status));
        Assert.Equal((false, code, type, text), (response.Success, response.Error.Code, response.Error.Type, response.Error.Message));
    }

    [Fact]
    public void Cancellation_IsOperationCanceled()
    {
        var response = new ApiResponseBase();
        // The status-free text shows a cancellation is not treated as an HTTP failure.
        response.SetExceptionResult(new TaskCanceledException());
        Assert.Equal((906, "Unknown Error"), (response.Error.Code, response.Error.Message));
    }
}
