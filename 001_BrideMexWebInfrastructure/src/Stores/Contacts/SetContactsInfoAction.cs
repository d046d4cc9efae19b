/*
 * Carries contact result DTOs, not the ContactGroup list that the state holds.
 */
using System.Collections.Generic;
using BrideMex.Account.Application.Dto.Contacts;

namespace BrideMex.Web.Infrastructure.Stores.Contacts;
public record SetContactsInfoAction(List<GetUserContactsResultDto> Contacts)
{
    
}
