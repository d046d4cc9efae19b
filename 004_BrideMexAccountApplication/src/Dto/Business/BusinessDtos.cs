/*
 * Business and staff shapes: a business read back with an Id, its create and update requests, a
 * staff member with an extension, and the requests that create or update one.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Application.Dto.Business;

public class BusinessInfoDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string RegistrationNumber { get; set; } = string.Empty;
    public string TaxIdentifier { get; set; } = string.Empty;
    /// <summary>
    /// An enum here, while the create request takes the country as a string.
    /// </summary>
    public CountryIso2 Country { get; set; }
    public string Subdomain { get; set; } = string.Empty;
    public string ExtensionRange { get; set; } = string.Empty;
    public uint OwnerExtension { get; set; }
}

public class CreateBusinessRequest
{
    public string Name { get; set; } = string.Empty;
    public string RegistrationNumber { get; set; } = string.Empty;
    public string TaxIdentifier { get; set; } = string.Empty;
    public string Country { get; set; } = string.Empty;
    public string Subdomain { get; set; } = string.Empty;
    public string ExtensionRange { get; set; } = string.Empty;
    public uint OwnerExtension { get; set; }
}

/// <summary>
/// Adds nothing, so an update carries every field a create does.
/// </summary>
public class UpdateBusinessRequest : CreateBusinessRequest
{
}

/// <summary>
/// A staff member of a business and the extension they answer on.
/// </summary>
public class ExtensionDto
{
    public Guid Id { get; set; }
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    /// <summary>
    /// Nullable, unlike the int Extension of the user requests, so a staff member can have no
    /// extension.
    /// </summary>
    public uint? Extension { get; set; }
    public string Email { get; set; } = string.Empty;
    public string Mobile { get; set; } = string.Empty;
    public string Status { get; set; } = string.Empty;
    public DateTimeOffset? SubscriptionExpiresAt { get; set; }
    public DateTimeOffset? InvitationTokenExpiresAt { get; set; }
}

public class CreateBusinessUsersRequest
{
    public Guid BusinessId { get; set; }
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    /// <summary>
    /// An int here, while OwnerExtension and ExtensionDto.Extension are uint, so values moving
    /// between them need a conversion.
    /// </summary>
    public int Extension { get; set; }
    public string Email { get; set; } = string.Empty;
    public string Mobile { get; set; } = string.Empty;
}

public class UpdateBusinessUserRequest
{
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public int Extension { get; set; }
    public string Email { get; set; } = string.Empty;
    public string Mobile { get; set; } = string.Empty;
}

/// <summary>
/// Declares no members.
/// </summary>
public class BusinessExtensionDto
{
}
