// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: order price summary endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IOrdersClient
{
    Task<Response<GetOrdersPriceSummaryResult, OrdersErrorCodes>> PriceSummaryAsync(GetOrdersPriceSummaryRequest request);
}

public class OrdersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IOrdersClient
{
    public Task<Response<GetOrdersPriceSummaryResult, OrdersErrorCodes>> PriceSummaryAsync(GetOrdersPriceSummaryRequest request) =>
        SendAsync<GetOrdersPriceSummaryResult, OrdersErrorCodes>(HttpMethod.Post, "api/v1/orders/price-summary", request);
}

public enum OrdersErrorCodes
{
}

public class GetOrdersPriceSummaryRequest
{
    public List<OrderIdentifierDto> Orders { get; set; } = [];
    public string Currency { get; set; }
}

public class GetOrdersPriceSummaryResult
{
    public string? Currency { get; set; }
    public string? UserCurrency { get; set; }
    public decimal ExchangeRate { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public decimal Discount { get; set; }
    public List<OrderPriceSummaryDto>? Items { get; set; }
}

public class OrderPriceSummaryDto
{
    public Guid OrderId { get; set; }
    public OrderType OrderType { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Discount { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public int Quantity { get; set; }
}
