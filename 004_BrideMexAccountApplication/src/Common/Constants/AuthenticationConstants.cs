#region Using Directives

using global::System.Diagnostics.CodeAnalysis;

#endregion

namespace BrideMex.Account.Application.Common.Constants;

/// <summary>
///     Represents a constant class that includes constants related to Authentication.
/// </summary>
[ExcludeFromCodeCoverage]
public static class AuthenticationConstants
{
    /// <summary>
    ///     Represents the access token constant.
    /// </summary>
    public const string ACCESS_TOKEN = "AccessToken";

    /// <summary>
    ///     Represents the refresh token constant.
    /// </summary>
    public const string REFRESH_TOKEN = "RefreshToken";

    /// <summary>
    ///     Represents the session Id constant.
    /// </summary>
    public const string SESSION_ID = "sessionId";
}
