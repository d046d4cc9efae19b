/*
 * Blazor component code-behind that receives one call rate, a phone number, a currency code and a
 * user culture as parameters from its parent.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Domain.Models.CallRate;

namespace BrideMex.SharedUI.Components.CallRate;

public partial class CallRateItem : ComponentBase
{
    [Parameter]
    public string PhoneNumber { get; set; } = string.Empty;
    [Parameter]
    public CallRateModel Item { get; set; } 
    [Parameter]
    public string CurrencyCode { get; set; } = string.Empty;
    [Parameter]
    public string UserCulture { get; set; } = string.Empty;
}
