namespace BrideMex.Account.Domain.Enums;

/// <summary>
/// CloudSimCard is the default, as a cloud SIM card order comes back without a type.
/// A top-up is also called TopUp and, in a price summary, Credit; a business subscription is shown as BusinessOnboarding.
/// </summary>
public enum OrderType
{
    CloudSimCard,
    Topup,
    TopUp = Topup,
    Credit = Topup,
    BusinessSubscription,
    BusinessOnboarding = BusinessSubscription
}

public enum DidType
{
    Normal,
    AreaCode,
    WithSerialNumber,
    WithOutSerialNumber
}

public enum SmsSupportType
{
    Any,
    Yes
}

public enum DirectNumberStatusType
{
    Processing,
    Porting,
    Active,
    Inactive
}

/// <summary>
/// Cast from the backend client's port type.
/// </summary>
public enum CloudSimCardPortType
{
    New,
    Shared,
    Dedicated,
    Ab24A,
    Ab160A,
    FixedSim,
    MobileSim,
    NationalRegistered
}

/// <summary>
/// Cast from the backend client's binding status.
/// </summary>
public enum SimCardBindingStatus
{
    BoundAndConnected,
    BoundPendingConnectionStatus
}

public enum SendMessageStatus
{
    Pending,
    Queued,
    Sending,
    Sent,
    Delivered,
    Success,
    Failed
}

public enum SendMessageFailureReasons
{
}

public enum CountryIso2
{
    Netherlands
}
