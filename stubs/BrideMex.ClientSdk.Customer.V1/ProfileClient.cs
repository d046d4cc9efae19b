// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: profile endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IProfileClient
{
    Task<Response<GetProfileResult, ProfileErrorCodes>> ProfileGetAsync();
    Task<Response<object, ProfileErrorCodes>> ProfilePutAsync(UpdateProfileRequest request);
    Task<Response<object, ProfileErrorCodes>> UpdateNotificationTokenAsync(UpdateNotificationTokenRequest request);
}

public class ProfileClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IProfileClient
{
    private const string Path = "api/v1/profile";

    public Task<Response<GetProfileResult, ProfileErrorCodes>> ProfileGetAsync() =>
        SendAsync<GetProfileResult, ProfileErrorCodes>(HttpMethod.Get, Path);

    public Task<Response<object, ProfileErrorCodes>> ProfilePutAsync(UpdateProfileRequest request) =>
        SendAsync<object, ProfileErrorCodes>(HttpMethod.Put, Path, request);

    public Task<Response<object, ProfileErrorCodes>> UpdateNotificationTokenAsync(UpdateNotificationTokenRequest request) =>
        SendAsync<object, ProfileErrorCodes>(HttpMethod.Put, Path + "/notification-token", request);
}

public enum ProfileErrorCodes
{
}

public class GetProfileResult
{
    public string? Gpn { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Country { get; set; }
    public string? CountryIso2 { get; set; }
    public KycStatus? KycStatus { get; set; }
    public ProfileBusinessInfo? BusinessInfo { get; set; }
}

public class ProfileBusinessInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string ExtensionRange { get; set; }
    public string Subdomain { get; set; }
}

public class UpdateProfileRequest
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
}

public class UpdateNotificationTokenRequest
{
    public string? NotificationToken { get; set; }
    public string? AppleVoipNotificationToken { get; set; }
}
