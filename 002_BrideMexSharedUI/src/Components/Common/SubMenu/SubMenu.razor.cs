/*
 * Close tells the parent through CloseMenuClicked, then sets HideSubMenu and re-renders the
 * submenu.
 */
using Microsoft.AspNetCore.Components;

namespace BrideMex.SharedUI.Components.Common.SubMenu;

public partial class SubMenu : ComponentBase
{
    [Parameter, EditorRequired]
    public string Class { get; set; } = string.Empty;

    [Parameter, EditorRequired]
    public string Title { get; set; } = string.Empty;

    [Parameter, EditorRequired]
    public string Typo { get; set; } = string.Empty;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public bool HideSubMenu { get; set; }

    [Parameter]
    public EventCallback<bool> CloseMenuClicked { get; set; }

    public void Close()
    {
        // The returned task is not awaited, so hiding goes ahead without waiting for the parent's
        // handler.
        CloseMenuClicked.InvokeAsync(true);

        // HideSubMenu can also be set from the query string.
        HideSubMenu = true;
        StateHasChanged();
    }
}
