/*
 * Action carrying a search query string for the contacts list.
 */
namespace BrideMex.Web.Infrastructure.Stores.Contacts;

public record SearchContactAction(string Query)
{
}
