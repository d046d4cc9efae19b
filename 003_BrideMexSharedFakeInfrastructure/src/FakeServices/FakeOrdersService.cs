using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

/// <summary>
/// Implements IOrdersService and declares no members of its own.
/// </summary>
public class FakeOrdersService : IOrdersService
{
}
