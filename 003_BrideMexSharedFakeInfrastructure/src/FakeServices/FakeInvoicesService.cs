using BrideMex.Account.Application.Dto.Invoices;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

/// <summary>
/// Implements IInvoicesService and declares no members of its own.
/// </summary>
public class FakeInvoicesService : IInvoicesService
{
}
