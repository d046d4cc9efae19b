/*
 * Renders a MudBlazor grid with two full-width rows for an app link. The first row shows the
 * markup that QrCodeExtension.ToSvgQrCode returns for AppLink. The second row shows the AppLogo
 * markup beside a MudLink to AppLink, which opens in a new tab and holds an inline link icon. Both
 * parameters are read again on every render, so a new AppLink updates the generated markup and the
 * link target together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;

namespace BrideMex.SharedUI.Components;

public class SignUpDowloadLink : ComponentBase
{
    /// <summary>
    /// A complete svg element passed as the MudIcon Icon parameter; its fill is currentColor, so
    /// the glyph takes the text colour set around it.
    /// </summary>
    private const string LinkIcon =
        "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M7 16.5384C5.74436 16.5384 4.67405 16.096 3.78905 15.2111C2.90405 14.3262 2.46155 13.256 2.46155 12.0006C2.46155 10.7451 2.90405 9.6747 3.78905 8.78945C4.67405 7.9042 5.74436 7.46158 7 7.46158H10.0577C10.2702 7.46158 10.4483 7.53349 10.592 7.6773C10.7358 7.8211 10.8077 7.9993 10.8077 8.2119C10.8077 8.42449 10.7358 8.60257 10.592 8.74615C10.4483 8.88974 10.2702 8.96153 10.0577 8.96153H7C6.16025 8.96153 5.4439 9.258 4.85095 9.85095C4.258 10.4439 3.96152 11.1603 3.96152 12C3.96152 12.8398 4.258 13.5561 4.85095 14.1491C5.4439 14.742 6.16025 15.0385 7 15.0385H10.0577C10.2702 15.0385 10.4483 15.1104 10.592 15.2542C10.7358 15.398 10.8077 15.5762 10.8077 15.7888C10.8077 16.0014 10.7358 16.1795 10.592 16.3231C10.4483 16.4666 10.2702 16.5384 10.0577 16.5384H7ZM9 12.75C8.7875 12.75 8.60938 12.6781 8.46565 12.5343C8.3219 12.3905 8.25002 12.2123 8.25002 11.9997C8.25002 11.7871 8.3219 11.609 8.46565 11.4654C8.60938 11.3218 8.7875 11.25 9 11.25H15C15.2125 11.25 15.3906 11.3219 15.5344 11.4657C15.6781 11.6095 15.75 11.7877 15.75 12.0003C15.75 12.2129 15.6781 12.391 15.5344 12.5346C15.3906 12.6782 15.2125 12.75 15 12.75H9ZM13.9423 16.5384C13.7298 16.5384 13.5517 16.4665 13.4079 16.3227C13.2642 16.1789 13.1923 16.0007 13.1923 15.7881C13.1923 15.5755 13.2642 15.3974 13.4079 15.2539C13.5517 15.1103 13.7298 15.0385 13.9423 15.0385H17C17.8397 15.0385 18.5561 14.742 19.149 14.1491C19.742 13.5561 20.0385 12.8398 20.0385 12C20.0385 11.1603 19.742 10.4439 19.149 9.85095C18.5561 9.258 17.8397 8.96153 17 8.96153H13.9423C13.7298 8.96153 13.5517 8.88963 13.4079 8.74583C13.2642 8.60201 13.1923 8.42381 13.1923 8.21123C13.1923 7.99863 13.2642 7.82054 13.4079 7.67695C13.5517 7.53337 13.7298 7.46158 13.9423 7.46158H17C18.2556 7.46158 19.3259 7.90402 20.2109 8.7889C21.0959 9.67379 21.5384 10.744 21.5384 11.9995C21.5384 13.2549 21.0959 14.3253 20.2109 15.2106C19.3259 16.0958 18.2556 16.5384 17 16.5384H13.9423Z\" />\n    </svg>";

    /// <summary>
    /// Read twice per render, as input to the generated markup and as the link Href; if left empty,
    /// both receive an empty string.
    /// </summary>
    [Parameter] public string AppLink { get; set; } = string.Empty;
    /// <summary>
    /// Inserted unencoded through MarkupString, so any HTML it holds becomes page elements rather
    /// than visible text.
    /// </summary>
    [Parameter] public string AppLogo { get; set; } = string.Empty;

    /// <summary>
    /// Sequence numbers are fixed literals that are unique in this method, so Blazor's diff can
    /// match each frame to the same source position across renders; computing or reordering them
    /// would make updates replace frames instead of patching them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Spacing", 1);
        builder.AddComponentParameter(2, "Class", "sign-up-link__main-paper");
        // Child content is passed as a RenderFragment attribute; the lambda writes into its own
        // builder, but the sequence numbers carry on from the outer ones.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(4);
            grid.AddComponentParameter(5, "xs", 12);
            grid.AddComponentParameter(6, "Class", "d-flex align-center flex-grow-1");
            grid.AddAttribute(7, "ChildContent", (RenderFragment)(qrItem =>
            {
                // Regenerated from the current AppLink on every render; MarkupString stops the
                // returned markup from being HTML-encoded.
                qrItem.AddContent(8, new MarkupString(QrCodeExtension.ToSvgQrCode(AppLink)));
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(9, "\n    ");
            grid.OpenComponent<MudItem>(10);
            grid.AddComponentParameter(11, "xs", 12);
            grid.AddComponentParameter(12, "Class", "d-flex align-center justify-space-between ml-4 mr-4");
            grid.AddAttribute(13, "ChildContent", (RenderFragment)(linkItem =>
            {
                linkItem.AddContent(14, new MarkupString(AppLogo));
                linkItem.AddMarkupContent(15, "\n        ");
                linkItem.OpenComponent<MudLink>(16);
                linkItem.AddComponentParameter(17, "Href", AppLink);
                // Opens the target in a new tab, so the page showing the link stays open.
                linkItem.AddComponentParameter(18, "Target", "_blank");
                linkItem.AddComponentParameter(19, "Underline", Underline.None);
                linkItem.AddComponentParameter(20, "Class", "mt-2 ml-3");
                linkItem.AddAttribute(21, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<MudIcon>(22);
                    link.AddComponentParameter(23, "Icon", LinkIcon);
                    link.AddComponentParameter(24, "Color", Color.Primary);
                    link.CloseComponent();
                }));
                linkItem.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
