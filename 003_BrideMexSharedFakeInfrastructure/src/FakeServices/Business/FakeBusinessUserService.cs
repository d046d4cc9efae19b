/*
 * Fakes the business user service on top of BusinessUserFakeData, which supplies the user list and
 * extension ranges. Listing, adding, updating and deleting users all go through that data. The
 * subscription update call touches no data and always reports success.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Business;

public partial class FakeBusinessUserService : IBusinessUserService
{
    /// <summary>
    /// The business id and paging arguments are not read, so the whole fake list comes back
    /// regardless of page.
    /// </summary>
    public async  Task<ApiResponseBase<BusinessUsersListDto>> GetBusinessUsersAsync(Guid? businessId, int? pageNumber, int? pageSize)
    {
        var data = BusinessUserFakeData.GetBusinessExtensions();

        return await Task.FromResult(new ApiResponseBase<BusinessUsersListDto>
        {
            Success = true,
            Data = data
        });
    }

    /// <summary>
    /// Implemented explicitly, so it can be called only through an IBusinessUserService reference
    /// and not through the class itself.
    /// </summary>
    async Task<ApiResponseBase<IEnumerable<ExtensionRangeDto>>> IBusinessUserService.GetBusinessExtensionRangesAsync()
    {
        var data = BusinessUserFakeData.GetBusinessExtensionRanges();

        return await Task.FromResult(new ApiResponseBase<IEnumerable<ExtensionRangeDto>>
        {
            Success = true,
            Data = data
        });
    }

    /// <summary>
    /// The new user is kept in the fake data's list with a fresh Id.
    /// </summary>
    public Task<ApiResponseBase<Guid>> AddBusinessUserAsync(CreateBusinessUsersRequest newExtension)
        => Task.FromResult(new ApiResponseBase<Guid> { Success = true, Data = BusinessUserFakeData.AddBusinessUser(newExtension) });

    /// <summary>
    /// Success is whatever UpdateBusinessUser returns, not a fixed true.
    /// </summary>
    public Task<ApiResponseBase<object>> UpdateBusinessUserAsync(Guid extensionId, UpdateBusinessUserRequest updatedExtension)
        => Task.FromResult(new ApiResponseBase<object> { Success = BusinessUserFakeData.UpdateBusinessUser(extensionId, updatedExtension) });

    public Task<ApiResponseBase<object>> DeleteBusinessUserAsync(Guid extensionId)
    {
        // Any return value of DeleteBusinessUser is ignored, so the reply is successful whether or
        // not the id was found.
        BusinessUserFakeData.DeleteBusinessUser(extensionId);
        return Task.FromResult(new ApiResponseBase<object> { Success = true });
    }

    public Task<ApiResponseBase<object>> UpdateBusinessUserSubscriptionAsync(UpdateBusinessUserSubscriptionRequest updateSubscription)
        => Task.FromResult(new ApiResponseBase<object> { Success = true });

    /// <summary>
    /// One entry per sample business user, as the real service maps them.
    /// </summary>
    public Task<ApiResponseBase<IEnumerable<BusinessExtensionDto>>> GetExtensions()
        => Task.FromResult(new ApiResponseBase<IEnumerable<BusinessExtensionDto>>
        {
            Success = true,
            Data = BusinessUserFakeData.GetBusinessExtensions().Items.Select(_ => new BusinessExtensionDto()).ToList()
        });
}
