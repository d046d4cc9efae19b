#region Using Directives

using global::System.Diagnostics.CodeAnalysis;

#endregion

namespace BrideMex.Account.Application.Common.Constants;

/// <summary>
///     Represents a constant class that has constants related to our routes.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Routes
{
    /// <summary>
    ///     The referral route.
    /// </summary>
    public const string REFERRAL = "referral";

    /// <summary>
    ///     The login route.
    /// </summary>
    public const string LOGIN = "login";

    /// <summary>
    ///     The login with QR code route.
    /// </summary>
    public const string QR_CODE_LOGIN = "qr-code-login";

    /// <summary>
    ///     The signup route.
    /// </summary>
    public const string SIGNUP = "signup";

    /// <summary>
    ///     The accept invitation route.
    /// </summary>
    public const string ACCEPT_INVITATION = "signup/accept-invitation";

    /// <summary>
    ///     The Oauth external logged-in callback route.
    /// </summary>
    public const string OAUTH_EXTERNAL_CALLBACK = "oauth/external";
    
    /// <summary>
    ///     The download app route.
    /// </summary>
    public const string DOWNLOAD_APP = "download-app";

    /// <summary>
    ///     The reset password route.
    /// </summary>
    public const string RESET_PASSWORD = "password/reset";

    /// <summary>
    ///     The forget password route.
    /// </summary>
    public const string FORGOT_PASSWORD = "password/forgot";

    /// <summary>
    ///     The dashboard route.
    /// </summary>
    public const string DASHBOARD = "dashboard";

    /// <summary>
    ///     The financial route.
    /// </summary>
    public const string FINANCIAL = "financial";
    
    /// <summary>
    ///     The calls route.
    /// </summary>
    public const string CALLS = "calls";

    /// <summary>
    ///     The buy credit route.
    /// </summary>
    public const string BUY_CREDIT = "financial/buy-credit";

    /// <summary>
    ///     The top up voucher route.
    /// </summary>
    public const string TOP_UP_VOUCHER = "financial/topup-voucher";
    
    /// <summary>
    ///     The purchase route.
    /// </summary>
    public const string PURCHASE_HISTORY = "financial/purchase-history";
    
    /// <summary>
    ///     The active call route.
    /// </summary>
    public const string ACTIVE_CALL = "calls/active-call/{CallId}";

    /// <summary>
    ///     The call history route.
    /// </summary>
    public const string CALL_HISTORY = "calls/call-history";

    /// <summary>
    ///     The callback route.
    /// </summary>
    public const string CALLBACK = "calls/callback";

    /// <summary>
    ///     The cloud sim card route.
    /// </summary>
    public const string CLOUD_SIM_CARD = "cloud-sim-card";

    /// <summary>
    ///     The virtual number route.
    /// </summary>
    public const string VIRTUAL_NUMBER = "virtual-number";

    /// <summary>
    ///     The new call route.
    /// </summary>
    public const string NEW_CALL = "calls/new-call/{number?}";

    /// <summary>
    ///     The sim card types route.
    /// </summary>
    public const string SIM_CARD_TYPES = "/sim-card-types";

    /// <summary>
    ///     The personal information route.
    /// </summary>
    public const string PERSONAL_INFO = "personal-info";

    
    /// <summary>
    ///     The logout route.
    /// </summary>
    public const string LOGOUT = "logout";

    /// <summary>
    ///     The phone linked route.
    /// </summary>
    public const string PHONE_LINKED = "calls/phone-linked";

    /// <summary>
    ///     The call route.
    /// </summary>
    public const string CALL = "calls/call";

    /// <summary>
    ///     The sms route.
    /// </summary>
    public const string SMS = "sms";

    /// <summary>
    ///    The overview route.
    /// </summary>
    public const string OVERVIEW = "referral/overview";

    /// <summary>
    ///   The rewards route.
    /// </summary>
    public const string REWARDS = "referral/rewards";

    /// <summary>
    ///   The withdraw history route.
    /// </summary>
    public const string WITHDRAW_HISTORY = "referral/withdraw-history";

    /// <summary>
    ///   The update profile route.
    /// </summary>
    public const string UPDATE_PROFILE = "update-profile";

    /// <summary>
    ///   The business onboarding route.
    /// </summary>
    public const string BUSINESS_ONBOARDING = "business-onboarding";

    /// <summary>
    ///   The contact management route.
    /// </summary>
    public const string CONTACTS = "contacts";
}
