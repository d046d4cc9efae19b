using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.SharedUI.Components;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Pages;

/// <summary>
/// The page that the small-screen prompt and the first-profile toast open. It has no Authorize, so
/// it opens signed out too, and ScreenSizeManager lists its path, so the prompt hides on it.
/// </summary>
[Route(ROUTE)]
public class DownloadApp : ComponentBase
{
    #region Fields
    private const string ROUTE = Routes.DOWNLOAD_APP;
    #endregion

    #region Methods

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column gap-1 align-center pa-4");
        // ScreenSizeManager's helpers take 2 to 9, 10 to 13 and 14 to 17.
        ScreenSizeManager.RenderAvatar(builder, 2, ScreenSizeManager.DownloadIcon);
        ScreenSizeManager.RenderText(builder, 10, "color-neutral--800 typo__500--18", ScreenSizeManagerResource.DownloadBrideMexApp);
        ScreenSizeManager.RenderText(builder, 14, "color-neutral--500 typo__400--16", ScreenSizeManagerResource.DownloadMessage);
        builder.CloseElement();
    }
    #endregion
}
