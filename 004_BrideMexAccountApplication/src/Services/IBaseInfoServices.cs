namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing base information, including user time zone and culture.
/// </summary>
public interface IBaseInfoServices
{
    /// <summary>
    ///     Gets the time zone of the user.
    /// </summary>
    string UserTimeZone { get; }

    /// <summary>
    /// Gets the base currency, as last passed to SetBaseCurrency.
    /// </summary>
    string BaseCurrency { get; }

    /// <summary>
    /// Gets the culture of the user. It is derived from a phone number through
    /// SetUserCultureByPhoneNumber and changes whenever that method is called again.
    /// </summary>
    string UserCulture { get; }

    /// <summary>
    ///     Gets the Available Currencies.
    /// </summary>
    List<Domain.Models.Currency.CurrencyModel> AvailableCurrencies { get; }

    /// <summary>
    ///     Sets the base currency.
    /// </summary>
    /// <param name="baseCurrency">The base currency.</param>
    void SetBaseCurrency(string baseCurrency);

    /// <summary>
    ///     Sets the Available Currencies.
    /// </summary>
    void SetAvailableCurrencies(List<Domain.Models.Currency.CurrencyModel> availableCurrencies);
    
    /// <summary>
    ///     Sets the culture for the current user based on their phone number.
    /// </summary>
    /// <param name="phoneNumber">The phone number of the user.</param>
    void SetUserCultureByPhoneNumber(string phoneNumber);

    /// <summary>
    ///     Sets the time zone for the current user.
    /// </summary>
    Task SetUserTimeZone();
}
