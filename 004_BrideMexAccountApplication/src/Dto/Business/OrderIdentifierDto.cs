/*
 * Identifies an order by its Guid plus an OrderType from the domain enums.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Application.Dto.Business;

public class OrderIdentifierDto
{
    public Guid Id { get; set; }
    public OrderType Type { get; set; }
}
