/*
 * Exposes CloseSubMenu so callers can close the wrapped SubMenu, which requires _subMenu to be set
 * before the call.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.SharedUI.Extensions;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common.SubMenu;

public partial class FinancialMenu : ComponentBase
{
    private SubMenu _subMenu = null!;

    public void CloseSubMenu() => _subMenu.Close();
}
