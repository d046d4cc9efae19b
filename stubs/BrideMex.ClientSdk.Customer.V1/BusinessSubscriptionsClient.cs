// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: business subscriptions endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IBusinessSubscriptionsClient
{
    Task<Response<ListResultDto<BsSubscriptionDto>, BusinessSubscriptionsErrorCodes>> SubscriptionsAsync(Guid? businessId);
}

public class BusinessSubscriptionsClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IBusinessSubscriptionsClient
{
    public Task<Response<ListResultDto<BsSubscriptionDto>, BusinessSubscriptionsErrorCodes>> SubscriptionsAsync(Guid? businessId) =>
        SendAsync<ListResultDto<BsSubscriptionDto>, BusinessSubscriptionsErrorCodes>(HttpMethod.Get,
            Query("api/v1/business-subscriptions", (nameof(businessId), businessId)));
}

public enum BusinessSubscriptionsErrorCodes
{
}

public class BsSubscriptionDto
{
    public Guid Id { get; set; }
    public int OriginalUserCount { get; set; }
    public int AvailableUserCount { get; set; }
    public DateTimeOffset StartsAt { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
}
