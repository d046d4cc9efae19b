/*
 * Request body holding only the decimal amount for a top-up order.
 */
namespace BrideMex.Account.Application.Dto.Account;

public class CreateTopupOrderRequest
{
    public decimal Amount { get; set; }
}
