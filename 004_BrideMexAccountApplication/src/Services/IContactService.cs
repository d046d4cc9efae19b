#region Using Directives

using BrideMex.Account.Application.Dto.Contacts;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Service for handling Contact related operations.
/// </summary>
public interface IContactService
{
    /// <summary>
    ///     Fetches initial contact data, including both the user's contacts and the business contacts.
    /// </summary>
    /// <returns>A Task representing the async operation.</returns>
    public Task InitialContacts();

    /// <summary>
    ///     Fetches and caches all the contacts for the current user.
    /// </summary>
    /// <returns>A Task representing the async operation.</returns>
    public Task GetAllContact();

    /// <summary>
    ///     Searches for contacts based on the provided search text.
    /// </summary>
    /// <param name="searchText">The search text.</param>
    /// <returns>A List of contacts matching the search criteria.</returns>
    public Task<List<GetUserContactsResultDto>> SearchContacts(string searchText);

    /// <summary>
    ///     Retrieves a contact based on their phone number.
    /// </summary>
    /// <param name="phoneNumber">The phone number of the contact to retrieve.</param>
    /// <returns>A GetUserContactsResultDto representing the found contact.</returns>
    public Task<GetUserContactsResultDto> GetContactByNumber(string phoneNumber);
}
