namespace BrideMex.Account.Domain.Enums;

/// <summary>
/// Error is first, so an Error whose FormattedType was never set shows as an error.
/// </summary>
public enum AlertType
{
    Error,
    Warning,
    Information,
    Info = Information,
    Success,
    Disabled
}

public enum FrontendErrorType
{
    OtherError,
    PermissionError
}

public enum ApplicationType
{
    Ironwood,
    Web,
    ClientPanel,
    CustomerDesktop,
    CustomerAndroid,
    CustomerIos
}

public enum PlatformType
{
    Web,
    Desktop
}

public enum EnvironmentType
{
    Local,
    Development,
    Preproduction,
    Production,
    Live
}

/// <summary>
/// Token claims carry these names, so they must stay as written.
/// </summary>
public enum UserType
{
    Subscriber,
    User,
    Personal,
    Business,
    BusinessOwner,
    BusinessUser
}

/// <summary>
/// Pending, the first, is the start of sign-up: the e-mail address form.
/// </summary>
public enum SignUpType
{
    Pending,
    WithEmail,
    AddPhone,
    Phone,
    WithPhone,
    WithPhoneOtp
}

public enum ContactStatus
{
    New,
    Pending,
    Accepted,
    Rejected,
    Blocked
}

public enum MemberType
{
    Farmer,
    FeedSeller
}

public enum KycType
{
    None,
    NotRequired,
    NotVerified,
    Requested,
    Uploaded,
    Pending,
    ProgressNew,
    Completed,
    Approved,
    ApprovedWithAutomaticActivation,
    Declined,
    Failed,
    VerifiedKyc,
    RejectedKyc,
    AddressContainsErrors
}

public enum LinkedPhoneNumberMode
{
    Begin,
    NumberList,
    AddNumber,
    Otp
}

public enum InvitationCodeView
{
    Overview,
    NewCode
}

public enum RewardView
{
    Rewards,
    Withdraw
}

public enum WithdrawStatusType
{
    Pending,
    Confirming,
    Confirmed,
    Completed,
    Reject,
    Rejected
}

public enum PaymentStatusType
{
    Unknown,
    Succeeded,
    Failed,
    Canceled,
    Refund,
    Done
}
