using BrideMex.Account.Application.Dto;
using BrideMex.Account.Application.Dto.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Business;

public static class BusinessUserFakeData
{
    /// <summary>
    /// Length is the digit count of both bounds. For example, 101 to 199 has Length 3, and each
    /// later range adds one digit.
    /// </summary>
    public static IEnumerable<ExtensionRangeDto> GetBusinessExtensionRanges()
    {
        return new List<ExtensionRangeDto>
        {
            new() { From = 101, To = 199, Length = 3 },
            new() { From = 1001, To = 1999, Length = 4 },
            new() { From = 10001, To = 19999, Length = 5 },
            new() { From = 100001, To = 199999, Length = 6 }
        };
    }
    
    /// <summary>
    /// Extensions 101 and 1001 fall in the first two ranges of GetBusinessExtensionRanges.
    /// </summary>
    public static BusinessUsersListDto GetBusinessExtensions()
    {
        return new BusinessUsersListDto
        {
            Items = new List<ExtensionDto>
            {
                new ExtensionDto
                {
                    // Ids are new on every call, so they cannot be used to find the same user
                    // again.
                    Id = Guid.NewGuid(),
                    FirstName = "John",
                    LastName = "Doe",
                    Extension = 101,
                    Email = "john@doe.example",
                    Mobile = "+31612345678",
                },
                new ExtensionDto
                {
                    Id = Guid.NewGuid(),
                    FirstName = "Jane",
                    LastName = "Doe",
                    Extension = 1001,
                    Email = "jahn@doe.example",
                    Mobile = "+31612345123",
                }
            },
            Meta = new PaginationMeta
            {
                From = 0,
                To = 10,
                Total = 2
            }
        };
    }
}
