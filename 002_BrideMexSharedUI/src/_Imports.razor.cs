using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.Account.Application.Services;
using BrideMex.Web.Infrastructure.Extensions;
using BrideMex.Web.Infrastructure.Stores.Profile;

namespace BrideMex.SharedUI;

/// <summary>
/// Empty component type; it only carries the using directives listed above.
/// </summary>
public partial class _Imports
{

}
