/*
 * Rewrites a relative URL so its query string carries hideSubMenu set to true or false, keeping
 * the other parameters.
 */
using System.Web;

namespace BrideMex.SharedUI.Extensions;

public static class UrlExtension
{
    public static string ChangeHideSubMenu(this string url, bool status)
    {
        var parameters = new Dictionary<string, string>
        {
            { "hideSubMenu", status ? "true" : "false" }
        };

        return ChangeUrlParameters(url, parameters);
    }

    private static string ChangeUrlParameters(string url, Dictionary<string, string> parameters)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return string.Empty;
        }

        // Trims every leading slash, and trailing slashes only when the whole string ends in one,
        // so the result is relative.
        if (url.StartsWith('/'))
        {
            url = url.TrimStart('/');
        }

        if (url.EndsWith('/'))
        {
            url = url.TrimEnd('/');
        }

        var query = string.Empty;

        if (url.Contains('?'))
        {
            query = url.Split('?')[1];
            url = url.Split('?')[0];
        }

        var nameValueCollection = HttpUtility.ParseQueryString(query);

        foreach (var item in parameters)
        {
            nameValueCollection[item.Key] = item.Value;
        }

        // The collection's ToString emits an encoded query, so "/orders?page=2" with true gives
        // "orders?page=2&hideSubMenu=true". An existing hideSubMenu value is replaced.
        return $"{url}?{nameValueCollection}";
    }
}
