/*
 * Blazor component code-behind receiving call rates, a currency code and a culture, plus a helper
 * that removes repeated comma-separated area entries.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Domain.Models.CallRate;

namespace BrideMex.SharedUI.Components.CallRate;

public partial class CallRateList : ComponentBase
{
    [Parameter]
    public List<CallRateModel> Items { get; set; }
    [Parameter]
    public string CurrencyCode { get; set; } = string.Empty;
    [Parameter]
    public string UserCulture { get; set; } = string.Empty;

    private string DistinctValues(string area)
    {
        var currentValues = area.Split(",");
        // Only exact, case-sensitive matches count as repeats, and first-seen order is kept, so
        // "X,Y,X" becomes "X, Y".
        string[] distinctItems = currentValues.Distinct().ToArray();

        return string.Join(", ", distinctItems);
    }
}
