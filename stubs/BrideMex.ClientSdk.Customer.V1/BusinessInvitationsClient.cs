// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: business invitation endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IBusinessInvitationsClient
{
    Task<Response<TokenResultDto, BusinessInvitationsErrorCodes>> AcceptAsync(AcceptBusinessInvitationInputModel request);
}

public class BusinessInvitationsClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IBusinessInvitationsClient
{
    /// <summary>Accepting answers with a session (tokens) for the invited user's device.</summary>
    public Task<Response<TokenResultDto, BusinessInvitationsErrorCodes>> AcceptAsync(AcceptBusinessInvitationInputModel request) =>
        SendAsync<TokenResultDto, BusinessInvitationsErrorCodes>(HttpMethod.Post, "api/v1/business-invitations/accept", request);
}

public enum BusinessInvitationsErrorCodes
{
}

public class AcceptBusinessInvitationInputModel
{
    public string PlatformDeviceId { get; set; }
    public string Token { get; set; }
}
