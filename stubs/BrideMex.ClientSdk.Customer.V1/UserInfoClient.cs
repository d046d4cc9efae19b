// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: user info, balance and settings endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IUserInfoClient
{
    Task<Response<WebUserInfoResultDto, GetWebUserInfoErrorCodes>> WebAsync();
    Task<Response<GetBalanceResult, UserInfoErrorCodes>> BalanceAsync();
    Task<Response<SipSettingsDto, UserInfoErrorCodes>> SipSettingsAsync();
    Task<Response<ContactServiceSettingsDto, UserInfoErrorCodes>> ContactServiceSettingsAsync();
}

public class UserInfoClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IUserInfoClient
{
    private const string Path = "api/v1/user-info/";

    public Task<Response<WebUserInfoResultDto, GetWebUserInfoErrorCodes>> WebAsync() =>
        SendAsync<WebUserInfoResultDto, GetWebUserInfoErrorCodes>(HttpMethod.Get, Path + "web");

    public Task<Response<GetBalanceResult, UserInfoErrorCodes>> BalanceAsync() =>
        SendAsync<GetBalanceResult, UserInfoErrorCodes>(HttpMethod.Get, Path + "balance");

    public Task<Response<SipSettingsDto, UserInfoErrorCodes>> SipSettingsAsync() =>
        SendAsync<SipSettingsDto, UserInfoErrorCodes>(HttpMethod.Get, Path + "sip-settings");

    public Task<Response<ContactServiceSettingsDto, UserInfoErrorCodes>> ContactServiceSettingsAsync() =>
        SendAsync<ContactServiceSettingsDto, UserInfoErrorCodes>(HttpMethod.Get, Path + "contact-service-settings");
}

public enum GetWebUserInfoErrorCodes
{
}

public enum UserInfoErrorCodes
{
}

public class WebUserInfoResultDto
{
    public string Gpn { get; set; }
    public List<DidDetails>? DidList { get; set; }
    public string PrimaryNumber { get; set; }
    public bool IsOnline { get; set; }
    public PhoneStatusDto? PhoneStatus { get; set; }
}

public class DidDetails
{
    public string Number { get; set; }
    public DidType Type { get; set; }
}

public class PhoneStatusDto
{
    public string Quality { get; set; }
    public string DeviceName { get; set; }
    public string InternetServiceProvider { get; set; }
    public int SipClientLatencyMs { get; set; }
    public string SipClientIpAddress { get; set; }
}

public class GetBalanceResult
{
    public CurrencyAmountDto Base { get; set; }
    public CurrencyAmountDto User { get; set; }
    public decimal ExchangeRate { get; set; }
}

public class CurrencyAmountDto
{
    public string Code { get; set; }
    public decimal Value { get; set; }
}

public class SipSettingsDto
{
    public string Host { get; set; }
    public int Port { get; set; }
    public string Codecs { get; set; }
    public string Username { get; set; }
    public string Secret { get; set; }
    public string WebSocketUrl { get; set; }
    public string Realm { get; set; }
    public string CallbackHubUrl { get; set; }
    public string CoreSwitchHost { get; set; }
}

public class ContactServiceSettingsDto
{
    public string BaseAddress { get; set; }
    public string SignalrHubAddress { get; set; }
}
