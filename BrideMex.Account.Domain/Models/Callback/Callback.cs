/*
 * Shapes for the callback feature: the two numbers of a callback request, the id the backend
 * returns, the rate lookup for a number in a currency, and the user's phone book and profile
 * figures. Strings start empty and lists start as new empty lists, so only GeographicArea and
 * phone book entries may be null.
 */
namespace BrideMex.Account.Domain.Models.Callback;

public class CallbackRequest
{
    public string FirstCallbackLeg { get; set; } = string.Empty;
    public string DestinationNumber { get; set; } = string.Empty;
}

public class CallbackResponse
{
    public long CallbackId { get; set; }
}

/// <summary>
/// Has no members; used as the T of ApiResponseBase&lt;T&gt;, its Data starts as a new instance
/// because the type has a parameterless constructor.
/// </summary>
public class CancelCallbackResponse
{
}

public class CallbackInfoRequest
{
    public string PhoneNumber { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
}

public class CallbackInfoResponse
{
    public decimal RatePerMinute { get; set; }
    /// <summary>
    /// The two block lengths are kept as decimals, not whole seconds.
    /// </summary>
    public decimal InitialBlockInSeconds { get; set; }
    public decimal BillingBlockInSeconds { get; set; }
    public string NumberType { get; set; } = string.Empty;
    public string? GeographicArea { get; set; }
    public string Carrier { get; set; } = string.Empty;
    public string CountryFlag { get; set; } = string.Empty;
}

public class PhoneBookResponse
{
    /// <summary>
    /// The list is typed to allow null entries, so code reading it must skip nulls.
    /// </summary>
    public List<PhoneBookItem?> PhoneBookItems { get; set; } = [];
}

/// <summary>
/// What the callback page needs of the user: balance, currency and own numbers.
/// </summary>
public class UserProfileResponse
{
    public string Gpn { get; set; } = string.Empty;
    public decimal Balance { get; set; }
    public string Currency { get; set; } = string.Empty;
    public string CurrencySymbol { get; set; } = string.Empty;
    public List<string> AuthorizedNumbers { get; set; } = [];
}
