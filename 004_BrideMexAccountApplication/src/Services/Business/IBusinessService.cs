/*
 * Declares business-level operations: checking whether a subdomain is free, listing businesses,
 * creating a business and updating one by its Guid, each wrapped in ApiResponseBase.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Account.Application.Services.Business;

public interface IBusinessService
{
    public Task<ApiResponseBase<bool>> IsAvailableSubdomainAsync(string subdomain);
    public Task<ApiResponseBase<IEnumerable<BusinessInfoDto>>> GetBusinessesAsync();
    public Task<ApiResponseBase<BusinessResultDto>> AddBusinessAsync(CreateBusinessRequest newBusiness);
    /// <summary>
    /// The payload is typed as object, so callers get no typed data back from an update.
    /// </summary>
    Task<ApiResponseBase<object>> UpdateBusinessAsync(Guid businessId, UpdateBusinessRequest business);
}
