/*
 * Declares management of business users, typed as extensions. It reads extension ranges and the
 * extension list, pages through the users of a business, and adds, updates, deletes or changes the
 * subscription of a user.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Account.Application.Services.Business;

public interface IBusinessUserService
{
    public Task<ApiResponseBase<IEnumerable<ExtensionRangeDto>>> GetBusinessExtensionRangesAsync();
    /// <summary>
    /// All three arguments are nullable, so a caller may leave out the business, the page number or
    /// the page size.
    /// </summary>
    public Task<ApiResponseBase<BusinessUsersListDto>> GetBusinessUsersAsync(Guid? businessId, int? pageNumber, int? pageSize);
    public Task<ApiResponseBase<Guid>> AddBusinessUserAsync(CreateBusinessUsersRequest newExtension);
    public Task<ApiResponseBase<object>> UpdateBusinessUserAsync(Guid extensionId, UpdateBusinessUserRequest updatedExtension);
    public Task<ApiResponseBase<object>> DeleteBusinessUserAsync(Guid extensionId);
    public Task<ApiResponseBase<object>> UpdateBusinessUserSubscriptionAsync(UpdateBusinessUserSubscriptionRequest updateSubscription);
    public Task<ApiResponseBase<IEnumerable<BusinessExtensionDto>>> GetExtensions();
}
