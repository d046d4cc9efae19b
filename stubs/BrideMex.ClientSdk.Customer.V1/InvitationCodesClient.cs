// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: referral invitation code endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IInvitationCodesClient
{
    Task<Response<ListResultDto<InvitationCodeDto>, InvitationCodesErrorCodes>> InvitationCodesGetAsync(DateTimeOffset? fromDate = null,
        DateTimeOffset? toDate = null, string? code = null, int? pageNumber = null, int? pageSize = null);
    Task<Response<CheckInvitationCodeResult, InvitationCodesErrorCodes>> CheckAsync(string code);
    Task<Response<ListResultDto<CommissionPlanDto>, InvitationCodesErrorCodes>> CommissionPlansAsync();
    Task<Response<object, InvitationCodesErrorCodes>> InvitationCodesPostAsync(GenerateInvitationCodeRequest request);
    Task<Response<object, InvitationCodesErrorCodes>> InvitationCodesPutAsync(Guid id, EditInvitationCodeRequest request);
    Task<Response<object, InvitationCodesErrorCodes>> InvitationCodesDeleteAsync(Guid id);
}

public class InvitationCodesClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IInvitationCodesClient
{
    private const string Path = "api/v1/invitation-codes";

    public Task<Response<ListResultDto<InvitationCodeDto>, InvitationCodesErrorCodes>> InvitationCodesGetAsync(DateTimeOffset? fromDate = null,
        DateTimeOffset? toDate = null, string? code = null, int? pageNumber = null, int? pageSize = null) =>
        SendAsync<ListResultDto<InvitationCodeDto>, InvitationCodesErrorCodes>(HttpMethod.Get, Query(Path,
            (nameof(fromDate), fromDate), (nameof(toDate), toDate), (nameof(code), code),
            (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize)));

    public Task<Response<CheckInvitationCodeResult, InvitationCodesErrorCodes>> CheckAsync(string code) =>
        SendAsync<CheckInvitationCodeResult, InvitationCodesErrorCodes>(HttpMethod.Get, Query(Path + "/check", (nameof(code), code)));

    public Task<Response<ListResultDto<CommissionPlanDto>, InvitationCodesErrorCodes>> CommissionPlansAsync() =>
        SendAsync<ListResultDto<CommissionPlanDto>, InvitationCodesErrorCodes>(HttpMethod.Get, Path + "/commission-plans");

    public Task<Response<object, InvitationCodesErrorCodes>> InvitationCodesPostAsync(GenerateInvitationCodeRequest request) =>
        SendAsync<object, InvitationCodesErrorCodes>(HttpMethod.Post, Path, request);

    public Task<Response<object, InvitationCodesErrorCodes>> InvitationCodesPutAsync(Guid id, EditInvitationCodeRequest request) =>
        SendAsync<object, InvitationCodesErrorCodes>(HttpMethod.Put, $"{Path}/{id}", request);

    public Task<Response<object, InvitationCodesErrorCodes>> InvitationCodesDeleteAsync(Guid id) =>
        SendAsync<object, InvitationCodesErrorCodes>(HttpMethod.Delete, $"{Path}/{id}");
}

public enum InvitationCodesErrorCodes
{
}

public class InvitationCodeDto
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string Title { get; set; }
    public string Url { get; set; }
    public decimal CommissionReceived { get; set; }
    public int Invitees { get; set; }
    public CommissionPlanDto CommissionBasis { get; set; }
}

public class CommissionPlanDto
{
    public Guid Id { get; set; }
    public double InviteeShare { get; set; }
    public double InviterShare { get; set; }
}

public class CheckInvitationCodeResult
{
    public bool Exists { get; set; }
}

public class GenerateInvitationCodeRequest
{
    public string Title { get; set; }
    public string Code { get; set; }
    public Guid CommissionPlan { get; set; }
}

public class EditInvitationCodeRequest : GenerateInvitationCodeRequest
{
    public Guid Id { get; set; }
}
