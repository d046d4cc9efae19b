// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: the user's own virtual (DID) numbers.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IUserDidNumbersClient
{
    Task<Response<GetUserDidNumbersResult, UserDidNumbersErrorCodes>> UserDidNumbersAsync(GetUserDidNumbersRequest request);
}

public class UserDidNumbersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IUserDidNumbersClient
{
    public Task<Response<GetUserDidNumbersResult, UserDidNumbersErrorCodes>> UserDidNumbersAsync(GetUserDidNumbersRequest request) =>
        SendAsync<GetUserDidNumbersResult, UserDidNumbersErrorCodes>(HttpMethod.Post, "api/v1/user-did-numbers", request);
}

public enum UserDidNumbersErrorCodes
{
}

public class GetUserDidNumbersRequest
{
}

public class GetUserDidNumbersResult : ListResultDto<UserDidNumberDto>
{
    public KycStatus KycStatus { get; set; }
}

public class UserDidNumberDto
{
    public string Number { get; set; }
    public string Description { get; set; }
    public DidType Type { get; set; }
    public bool IsActive { get; set; }
}
