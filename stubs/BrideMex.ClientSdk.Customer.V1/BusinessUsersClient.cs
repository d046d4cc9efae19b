// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: business users (extensions) endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IBusinessUsersClient
{
    Task<Response<ListResultDto<ExtensionRangeItemDto>, BusinessUsersErrorCodes>> ExtensionRangesAsync();
    Task<Response<PagedListResultDto<BsUserDto>, BusinessUsersErrorCodes>> BusinessUsersGetAsync(Guid? businessId, int? pageNumber, int? pageSize);
    Task<Response<Guid, BusinessUsersErrorCodes>> BusinessUsersPostAsync(CreateBsUserRequest request);
    Task<Response<object, BusinessUsersErrorCodes>> BusinessUsersPutAsync(Guid id, BsUserUpdateDetailsDto request);
    Task<Response<object, BusinessUsersErrorCodes>> BusinessUsersDeleteAsync(Guid id);
    Task<Response<object, BusinessUsersErrorCodes>> UpdateSubscriptionAsync(UpdateBsUserSubscriptionRequest request);
}

public class BusinessUsersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IBusinessUsersClient
{
    private const string Path = "api/v1/business-users";

    public Task<Response<ListResultDto<ExtensionRangeItemDto>, BusinessUsersErrorCodes>> ExtensionRangesAsync() =>
        SendAsync<ListResultDto<ExtensionRangeItemDto>, BusinessUsersErrorCodes>(HttpMethod.Get, Path + "/extension-ranges");

    public Task<Response<PagedListResultDto<BsUserDto>, BusinessUsersErrorCodes>> BusinessUsersGetAsync(Guid? businessId, int? pageNumber, int? pageSize) =>
        SendAsync<PagedListResultDto<BsUserDto>, BusinessUsersErrorCodes>(HttpMethod.Get, Query(Path,
            (nameof(businessId), businessId), (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize)));

    public Task<Response<Guid, BusinessUsersErrorCodes>> BusinessUsersPostAsync(CreateBsUserRequest request) =>
        SendAsync<Guid, BusinessUsersErrorCodes>(HttpMethod.Post, Path, request);

    public Task<Response<object, BusinessUsersErrorCodes>> BusinessUsersPutAsync(Guid id, BsUserUpdateDetailsDto request) =>
        SendAsync<object, BusinessUsersErrorCodes>(HttpMethod.Put, $"{Path}/{id}", request);

    public Task<Response<object, BusinessUsersErrorCodes>> BusinessUsersDeleteAsync(Guid id) =>
        SendAsync<object, BusinessUsersErrorCodes>(HttpMethod.Delete, $"{Path}/{id}");

    public Task<Response<object, BusinessUsersErrorCodes>> UpdateSubscriptionAsync(UpdateBsUserSubscriptionRequest request) =>
        SendAsync<object, BusinessUsersErrorCodes>(HttpMethod.Put, Path + "/subscription", request);
}

public enum BusinessUsersErrorCodes
{
}

public class ExtensionRangeItemDto
{
    public int Length { get; set; }
    public int From { get; set; }
    public int To { get; set; }
}

public class BsUserUpdateDetailsDto
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public int Extension { get; set; }
    public string Email { get; set; }
    public string Mobile { get; set; }
}

public class CreateBsUserRequest : BsUserUpdateDetailsDto
{
    public Guid BusinessId { get; set; }
}

public class BsUserDto : BsUserUpdateDetailsDto
{
    public Guid Id { get; set; }
    public string Status { get; set; }
    public DateTimeOffset? SubscriptionExpiresAt { get; set; }
    public DateTimeOffset? InvitationTokenExpiresAt { get; set; }
}

public class UpdateBsUserSubscriptionRequest
{
    public Guid BusinessId { get; set; }
    public List<BsUserSubscriptionDto> Items { get; set; } = [];
}

public class BsUserSubscriptionDto
{
    public Guid UserId { get; set; }
    public Guid SubscriptionId { get; set; }
}
