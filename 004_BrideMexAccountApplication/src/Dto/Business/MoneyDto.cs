/*
 * Monetary amount as a decimal Value with a Currency string.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class MoneyDto
{
    public decimal Value { get; set; }
    public string Currency { get; set; }
}
