/*
 * Fakes the business service. Subdomain checks, the business list and the result of adding a
 * business come from BusinessFakeData, and updating a business only reports success.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Business;

public class FakeBusinessService : IBusinessService
{
    public async Task<ApiResponseBase<bool>> IsAvailableSubdomainAsync(string? subdomain)
    {
        // The answer comes from the fake data check, while the reply itself is always marked
        // successful.
        var isAvailableSubdomain = BusinessFakeData.IsAvailableSubdomain(subdomain);
        
        return await Task.FromResult(new ApiResponseBase<bool>
        {
            Success = true,
            Data = isAvailableSubdomain
        });
    }

    public async Task<ApiResponseBase<IEnumerable<BusinessInfoDto>>> GetBusinessesAsync()
    {
        var data = BusinessFakeData.GetBusinesses();
        
        return await Task.FromResult(new ApiResponseBase<IEnumerable<BusinessInfoDto>>()
        {
            Success = true,
            Data = data
        });
    }
    
    public Task<ApiResponseBase<BusinessResultDto>> AddBusinessAsync(CreateBusinessRequest newBusiness)
    {
        // The request's contents are not passed on, so the result does not depend on what is asked
        // for.
        var data = BusinessFakeData.AddBusiness();
        return Task.FromResult(new ApiResponseBase<BusinessResultDto>()
        {
            Success = true,
            Data = data
        });
    }

    /// <summary>
    /// Neither argument is read and no stored business changes; the reply is a success with null
    /// data.
    /// </summary>
    public Task<ApiResponseBase<object>> UpdateBusinessAsync(Guid businessId, UpdateBusinessRequest updatedBusiness)
    {
        return Task.FromResult(new ApiResponseBase<object>()
        {
            Success = true,
            Data = null,
        });
    }
}
