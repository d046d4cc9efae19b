using System.Collections.Generic;
using Fluxor;
using BrideMex.Account.Application.Dto.Contacts;

namespace BrideMex.Web.Infrastructure.Stores.Contacts;

/// <summary>
/// Fluxor builds the initial state through the parameterless constructor, so the list starts empty.
/// </summary>
[FeatureState]
public record ContactsState(List<ContactGroup> Contacts)
{
    public ContactsState() : this(new List<ContactGroup>())
    {
        
    }

    /// <summary>
    /// The full grouped list that a search filters, so a broader search brings contacts back.
    /// </summary>
    public List<ContactGroup> AllContacts { get; init; } = Contacts;
}
