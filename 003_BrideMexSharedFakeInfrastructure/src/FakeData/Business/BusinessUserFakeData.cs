/*
 * Keeps an in-memory list of business extension users and a fixed table of extension ranges. The
 * list starts with two entries and can be added to, edited and removed from. It is static, so
 * changes from any caller show up in every later GetBusinessExtensions call for the life of the
 * process.
 */
using BrideMex.Account.Application.Dto;
using BrideMex.Account.Application.Dto.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Business;

public static class BusinessUserFakeData
{
    /// <summary>
    /// Length is the digit count of every extension in its range; for example, 101 to 199 all have
    /// three digits.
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
    /// Extensions 101 and 1001 fall in the first two ranges of GetBusinessExtensionRanges. The one
    /// list that Add, Update and Delete change.
    /// </summary>
    static readonly List<ExtensionDto> _users = new()
    {
        new ExtensionDto
        {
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
    };

    public static BusinessUsersListDto GetBusinessExtensions()
    {
        // Items is a copy of the list, so later adds and deletes don't change it, but its entries
        // are the same objects that UpdateBusinessUser edits. Total counts every user, while From
        // and To stay 0 and 10 whatever the count.
        return new BusinessUsersListDto
        {
            Items = _users.ToList(),
            Meta = new PaginationMeta
            {
                From = 0,
                To = 10,
                Total = _users.Count
            }
        };
    }

    public static Guid AddBusinessUser(CreateBusinessUsersRequest request)
    {
        // Takes the extension as given, with no check that it falls in a range or is not already
        // in use.
        var user = new ExtensionDto
        {
            Id = Guid.NewGuid(),
            FirstName = request.FirstName,
            LastName = request.LastName,
            Extension = (uint)request.Extension,
            Email = request.Email,
            Mobile = request.Mobile,
        };
        _users.Add(user);
        return user.Id;
    }

    /// <summary>
    /// False when no user has the given Id.
    /// </summary>
    public static bool UpdateBusinessUser(Guid id, UpdateBusinessUserRequest request)
    {
        // Find returns the stored object itself, so the assignments below change the user in
        // place.
        var user = _users.Find(u => u.Id == id);
        if (user is null)
            return false;
        user.FirstName = request.FirstName;
        user.LastName = request.LastName;
        user.Extension = (uint)request.Extension;
        user.Email = request.Email;
        user.Mobile = request.Mobile;
        return true;
    }

    /// <summary>
    /// Removes every user with this Id; an unknown Id removes nothing and gives no sign of it.
    /// </summary>
    public static void DeleteBusinessUser(Guid id) => _users.RemoveAll(u => u.Id == id);
}
