// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: business subscription plans and orders.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IBusinessOrdersClient
{
    Task<Response<ListResultDto<SubscriptionPlanItemDto>, BusinessOrdersErrorCodes>> SubscriptionPlansAsync(bool? originalCurrency);
    Task<Response<OrderIdentifierDto, BusinessOrdersErrorCodes>> BusinessOrdersAsync(CreateBsSubscriptionOrderRequest request);
}

public class BusinessOrdersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IBusinessOrdersClient
{
    public Task<Response<ListResultDto<SubscriptionPlanItemDto>, BusinessOrdersErrorCodes>> SubscriptionPlansAsync(bool? originalCurrency) =>
        SendAsync<ListResultDto<SubscriptionPlanItemDto>, BusinessOrdersErrorCodes>(HttpMethod.Get,
            Query("api/v1/business-orders/subscription-plans", (nameof(originalCurrency), originalCurrency)));

    public Task<Response<OrderIdentifierDto, BusinessOrdersErrorCodes>> BusinessOrdersAsync(CreateBsSubscriptionOrderRequest request) =>
        SendAsync<OrderIdentifierDto, BusinessOrdersErrorCodes>(HttpMethod.Post, "api/v1/business-orders", request);
}

public enum BusinessOrdersErrorCodes
{
}

public class SubscriptionPlanItemDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public MoneyDto Price { get; set; }
    public int MonthCount { get; set; }
    public string Description { get; set; }
}

public class CreateBsSubscriptionOrderRequest
{
    public Guid BusinessId { get; set; }
    public Guid PlanId { get; set; }
    public int UserCount { get; set; }
    public ICollection<Guid> BsUserIds { get; set; } = [];
}
