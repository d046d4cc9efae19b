namespace BrideMex.Account.Application.Common.Constants;

/// <summary>
///     Represents a static class that contains constants related to authorization policies.
/// </summary>
public static class AuthorizationPolicies
{
    /// <summary>
    ///     Represents Personal.
    /// </summary>
    public const string PERSONAL = nameof(PERSONAL);
    
    /// <summary>
    ///     Represents BusinessOwner.
    /// </summary>
    public const string BUSINESS_OWNER = nameof(BUSINESS_OWNER); 
    
    /// <summary>
    ///     Represents BusinessUser.
    /// </summary>
    public const string BUSINESS_USER = nameof(BUSINESS_USER);
    
    /// <summary>
    ///     Represents NotBusinessUser.
    /// </summary>
    public const string NOT_BUSINESS_USER = nameof(NOT_BUSINESS_USER); 
    
    /// <summary>
    ///     Represents NotPersonalUser.
    /// </summary>
    public const string NOT_PERSONAL_USER = nameof(NOT_PERSONAL_USER);
    
    /// <summary>
    ///     Represents All.
    /// </summary>
    public const string ALL = nameof(ALL);
        
}
