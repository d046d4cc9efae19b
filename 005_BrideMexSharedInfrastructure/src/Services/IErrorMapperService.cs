/*
 * Converts an SDK error with any enum code type into the shared Error model, asynchronously.
 */
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;

namespace BrideMex.Shared.Infrastructure.Services;

public interface IErrorMapperService
{
    ValueTask<Error> Map<TCode>(Error<TCode> sdkError) where TCode : Enum;
}
