using BrideMex.Account.Domain.Enums;
using BrideMex.ClientSdk.Customer.V1;

namespace BrideMex.Shared.Infrastructure.Services;

public partial class ErrorMapperService
{
    /// <summary>
    /// A permission error stays one; every other backend error type is shown as an other error.
    /// </summary>
    private static FrontendErrorType MapErrorType(ErrorType type) =>
        type == ErrorType.PermissionError ? FrontendErrorType.PermissionError : FrontendErrorType.OtherError;
}
