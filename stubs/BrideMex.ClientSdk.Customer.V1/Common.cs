// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: types shared by several clients.
namespace BrideMex.ClientSdk.Customer.V1;

public class MoneyDto
{
    public string Currency { get; set; }
    public decimal Value { get; set; }
}

public class MetaDto
{
    public int Total { get; set; }
    public int From { get; set; }
    public int To { get; set; }
}

public class ListResultDto<T>
{
    public List<T> Items { get; set; } = [];
}

public class PagedListResultDto<T> : ListResultDto<T>
{
    public MetaDto Meta { get; set; } = new();
}

public class OrderIdentifierDto
{
    public Guid Id { get; set; }
    public OrderType Type { get; set; }
}

/// <summary>Same members and numbers as the app's order type, which it is cast to and from.</summary>
public enum OrderType
{
    CloudSimCard,
    Topup,
    BusinessSubscription
}

public class CheckoutResultDto
{
    public string CheckoutUrl { get; set; }
}

public class TokenResultDto
{
    public string AccessToken { get; set; }
    public string RefreshToken { get; set; }
}

public class RequestPhoneOtpInputModel
{
    public string PhoneNumber { get; set; }
}

public class OtpRequestResultDto
{
    public int RequestsCount { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public int Ttl { get; set; }
    public OtpRateLimitDto RateLimit { get; set; } = new();
}

public class OtpRateLimitDto
{
    public int Period { get; set; }
    public int Count { get; set; }
    public int MinimumInterval { get; set; }
}

/// <summary>The native app's device; the web app registers an empty one (no AppVersion).</summary>
public class NativeDeviceDto
{
    public string? AppVersion { get; set; }
}

public enum AppId
{
    UnknownApp,
    Web,
    CustomerAndroid,
    CustomerIos
}

public enum PlatformType
{
    Web,
    Ios
}

public enum ClientType
{
    Web
}

public enum KycStatus
{
    None,
    ProgressNew,
    Completed,
    Failed,
    Pending,
    Approved,
    Declined,
    ApprovedWithAutomaticActivation
}

/// <summary>Same members and numbers as the app's DID type, which a SIM card's type is cast to.</summary>
public enum DidType
{
    Normal,
    AreaCode,
    WithSerialNumber,
    WithOutSerialNumber
}
