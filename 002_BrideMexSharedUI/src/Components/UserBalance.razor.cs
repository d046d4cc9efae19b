/*
 * Blazor component code-behind that takes a user profile from its parent and gets an injected
 * base-info service.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Web.Infrastructure.Resources;
using IBaseInfoServices = BrideMex.Account.Application.Services.IBaseInfoServices;

namespace BrideMex.SharedUI.Components;
public partial class UserBalance
{
    /// <summary>
    /// Starts as an empty response, so the property is non-null until the parent binds a value.
    /// </summary>
    [Parameter]
    public UserProfileResponse ProfileResponse { get; set; } = new UserProfileResponse();

    /// <summary>
    /// The framework's dependency injection sets this after construction.
    /// </summary>
    [Inject]
    private IBaseInfoServices BaseInfo { get; set; }
}
