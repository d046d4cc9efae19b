/*
 * Numeric error codes for client-side failures, from unsuccessful HTTP status through
 * deserialization to cancellation.
 */
namespace BrideMex.Shared.Infrastructure.Common;

public enum ClientCommonErrorCodes
{
    UnknownError = 900,
    HttpStatusCodeIsNotSuccess = 901,
    ResponseBodyIsEmpty = 902,
    DeserializationFailed = 903,
    Unauthorized = 904,
    Forbidden = 905,
    OperationCanceled = 906
}
