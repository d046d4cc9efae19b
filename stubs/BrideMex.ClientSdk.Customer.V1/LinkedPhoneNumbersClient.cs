// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: linked phone number endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface ILinkedPhoneNumbersClient
{
    Task<Response<ListResultDto<LinkedPhoneNumberDto>, LinkedPhoneNumbersErrorCodes>> LinkedPhoneNumbersGetAsync(GetLinkedPhoneNumberRequest request);
    Task<Response<OtpRequestResultDto, LinkedPhoneNumbersErrorCodes>> RequestOtpAsync(RequestPhoneOtpInputModel request);
    Task<Response<string, LinkedPhoneNumbersErrorCodes>> VerifyOtpAsync(AddNewLinkedPhoneNumberRequest request);
    Task<Response<object, LinkedPhoneNumbersErrorCodes>> LinkedPhoneNumbersDeleteAsync(long id);
    Task<Response<object, LinkedPhoneNumbersErrorCodes>> ReorderAsync(OrderLinkedPhoneNumberRequest request);
}

public class LinkedPhoneNumbersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), ILinkedPhoneNumbersClient
{
    private const string Path = "api/v1/linked-phone-numbers";

    /// <summary>The request has no fields to send, so the list is read as a plain GET.</summary>
    public Task<Response<ListResultDto<LinkedPhoneNumberDto>, LinkedPhoneNumbersErrorCodes>> LinkedPhoneNumbersGetAsync(GetLinkedPhoneNumberRequest request) =>
        SendAsync<ListResultDto<LinkedPhoneNumberDto>, LinkedPhoneNumbersErrorCodes>(HttpMethod.Get, Path);

    public Task<Response<OtpRequestResultDto, LinkedPhoneNumbersErrorCodes>> RequestOtpAsync(RequestPhoneOtpInputModel request) =>
        SendAsync<OtpRequestResultDto, LinkedPhoneNumbersErrorCodes>(HttpMethod.Post, Path + "/request-otp", request);

    public Task<Response<string, LinkedPhoneNumbersErrorCodes>> VerifyOtpAsync(AddNewLinkedPhoneNumberRequest request) =>
        SendAsync<string, LinkedPhoneNumbersErrorCodes>(HttpMethod.Post, Path + "/verify-otp", request);

    public Task<Response<object, LinkedPhoneNumbersErrorCodes>> LinkedPhoneNumbersDeleteAsync(long id) =>
        SendAsync<object, LinkedPhoneNumbersErrorCodes>(HttpMethod.Delete, $"{Path}/{id}");

    public Task<Response<object, LinkedPhoneNumbersErrorCodes>> ReorderAsync(OrderLinkedPhoneNumberRequest request) =>
        SendAsync<object, LinkedPhoneNumbersErrorCodes>(HttpMethod.Put, Path + "/reorder", request);
}

public enum LinkedPhoneNumbersErrorCodes
{
}

public class GetLinkedPhoneNumberRequest
{
}

public class LinkedPhoneNumberDto
{
    public long Id { get; set; }
    public string Number { get; set; }
}

public class AddNewLinkedPhoneNumberRequest
{
    public string Code { get; set; }
}

public class OrderLinkedPhoneNumberRequest
{
    /// <summary>The new order is the position of each id in the list.</summary>
    public List<long> Ids { get; set; } = [];
}
