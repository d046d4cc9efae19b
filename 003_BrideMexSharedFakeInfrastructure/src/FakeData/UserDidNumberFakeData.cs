/*
 * Returns a fixed list of virtual numbers for a user whose KYC status is rejected. It has five
 * numbers, all inactive: one of type Normal and four of type AreaCode.
 */
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class UserDidNumberFakeData
{
    public static UserDidNumberResultDto GetUserDidNumberResultDto()
    {
        // Items uses a collection initializer, which calls Add on the collection the DTO already
        // holds. If the DTO left Items null, this would throw a NullReferenceException.
        return new()
        {
            KycStatus = KycType.RejectedKyc,
            Items =
            {
                new UserDidNumberItemDto
                {
                    // Numbers are written without spaces or punctuation, unlike the formatted SIM
                    // numbers in SmsFakeData.
                    Number = "+18188184321",
                    Type = DidType.Normal,
                    IsActive = false
                },
                new UserDidNumberItemDto
                {
                    Number = "+31600000943",
                    Type = DidType.AreaCode,
                    IsActive = false
                },
                new UserDidNumberItemDto
                {
                    Number = "+31600000944",
                    Type = DidType.AreaCode,
                    IsActive = false
                },
                new UserDidNumberItemDto
                {
                    Number = "+31710000081",
                    Type = DidType.AreaCode,
                    IsActive = false
                },
                new UserDidNumberItemDto
                {
                    Number = "+31710000082",
                    Type = DidType.AreaCode,
                    IsActive = false
                }
            }
        };
    }
}
