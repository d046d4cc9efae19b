namespace BrideMex.Account.Application.Common.Constants;

/// <summary>
///     Represents the token claims.
/// </summary>
public static class TokenClaims
{
    /// <summary>
    ///     temporary token flag
    /// </summary>
    public const string IS_TEMP = "is_temp";

    /// <summary>
    ///     parsed issue At Time
    /// </summary>
    public const string PARSED_IAT = "parsed_iat";

    /// <summary>
    ///     parsed expired Time
    /// </summary>
    public const string PARSED_EXP = "parsed_exp";

    /// <summary>
    ///     user phone number
    /// </summary>
    public const string UPN = "upn";

    /// <summary>
    ///     user group phone number
    /// </summary>
    public const string GPN = "gpn";

    /// <summary>
    ///     user type
    /// </summary>
    public const string USER_TYPE = "user_type";
    
    /// <summary>
    ///     app type
    /// </summary>
    public const string APP_TYPE = "app_id";

    /// <summary>
    ///     application session identifier claim
    /// </summary>
    public const string SESSION_ID = "session_id";
    
    
    /// <summary>
    /// Issuer claim. Unlike the custom claims above, "iss" is a registered JWT claim name, so the
    /// value must stay exactly as written or lookups against parsed tokens will not find it.
    /// </summary>
    public const string ISS = "iss";
}
