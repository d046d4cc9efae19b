#region Using Directives

using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Domain.Models.ApiResponseModels;
#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing user DID Numbers.
/// </summary>
public interface IUserDidNumbersService
{
    /// <summary>
    ///     Gets the user DID numbers asynchronously.
    /// </summary>
    /// <returns>An API response containing the user DID numbers.</returns>
    Task<ApiResponseBase<UserDidNumberResultDto>> GetUserDidNumbersAsync();
}
