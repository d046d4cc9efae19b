/*
 * Copies currency and value field for field between the domain money model and the client SDK's
 * money DTO, in either direction.
 */
namespace BrideMex.Shared.Infrastructure.Mapper;

using BrideMex.Account.Domain.Models;
using BrideMex.ClientSdk.Customer.V1;

public static class MoneyMapper
{
    public static MoneyDto Map(this MoneyModel model) =>
        new MoneyDto { Currency = model.Currency, Value = model.Value };

    public static MoneyModel Map(this MoneyDto dto) =>
        new MoneyModel { Currency = dto.Currency, Value = dto.Value };
}
