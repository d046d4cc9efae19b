/*
 * Declares an authorized page component at the personal-info route, guarded by the ALL policy,
 * with its route held as a compile-time constant.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.ProfileSetting;

namespace BrideMex.SharedUI.Pages.Dashboard;

[Route(ROUTE)]
[Authorize(Policy = AuthorizationPolicies.ALL)]
public partial class PersonalSetting : ComponentBase
{
    private const string ROUTE = $"{Routes.PERSONAL_INFO}";
}
