/*
 * Builds a MudBlazor alert dialog by hand in a render tree: an icon in an avatar, a title, a
 * message and a row of buttons, each styled from the component's parameters. The dialog is meant
 * to be shown through MudBlazor's dialog service, which supplies the cascading dialog instance
 * that both button handlers use to end the dialog. The OK button closes it with a positive result
 * carrying true, while the optional cancel button cancels it. The OK button's color falls back to
 * the icon color, and the cancel label falls back to a shared resource string.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dialogs;

public class AlertDialog : ComponentBase
{
    [Parameter] public string DialogClass { get; set; } = string.Empty;

    [Parameter] public string AvatarClass { get; set; } = string.Empty;

    /// <summary>
    /// The default is raw SVG path markup that is passed unchanged as MudIcon's Icon string, so a
    /// caller can replace it with other SVG path markup.
    /// </summary>
    [Parameter] public string IconDialog { get; set; } = @"<path d=""M0 0h24v24H0z"" fill=""none""/><path d=""M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z""/>";

    [Parameter] public Color IconColor { get; set; } = Color.Info;

    [Parameter] public string Title { get; set; } = string.Empty;

    [Parameter] public Color TitleColor { get; set; } = Color.Info;

    [Parameter] public string Message { get; set; } = string.Empty;

    [Parameter] public string OkText { get; set; } = "OK";

    [Parameter] public string CancelTitle { get; set; } = string.Empty;

    /// <summary>
    /// Null by default, in which case the OK button reuses IconColor so the icon and the button
    /// match.
    /// </summary>
    [Parameter] public Color? OkColor { get; set; }

    /// <summary>
    /// False by default, so only the OK button renders unless a caller opts in.
    /// </summary>
    [Parameter] public bool ShowCancel { get; set; }

    /// <summary>
    /// The dialog host cascades this instance only when the component is shown inside a MudBlazor
    /// dialog, and both click handlers rely on it being set.
    /// </summary>
    [CascadingParameter]
    MudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// A caller awaiting the dialog's result sees it as not canceled, with true as its data.
    /// </summary>
    public void OnOkClick()
    {
        MudDialog.Close(DialogResult.Ok(true));
    }

    /// <summary>
    /// Produces a canceled result, so a caller can tell this apart from the OK path.
    /// </summary>
    void OnCancelClick()
    {
        MudDialog.Cancel();
    }

    /// <summary>
    /// The sequence numbers are fixed literals tied to each position in the code, so Blazor's diff
    /// can match the same nodes between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        // The fixed rounded class always comes first; an empty DialogClass only leaves a trailing
        // space.
        builder.AddComponentParameter(1, "Class", "rounded-12 " + DialogClass);
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<MudPaper>(3);
            dialog.AddComponentParameter(4, "Elevation", 0);
            dialog.AddComponentParameter(5, "class", "py-4");
            dialog.AddAttribute(6, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenElement(7, "div");
                paper.AddAttribute(8, "class", "d-flex justify-center mb-4");
                paper.OpenComponent<MudAvatar>(9);
                paper.AddComponentParameter(10, "Class", "d-flex justify-center align-center alert-dialog__avatar " + AvatarClass);
                paper.AddAttribute(11, "ChildContent", (RenderFragment)(avatar =>
                {
                    avatar.OpenComponent<MudIcon>(12);
                    avatar.AddComponentParameter(13, "Size", Size.Large);
                    avatar.AddComponentParameter(14, "Icon", IconDialog);
                    avatar.AddComponentParameter(15, "Color", IconColor);
                    avatar.CloseComponent();
                }));
                paper.CloseComponent();
                paper.CloseElement();
                // These whitespace markup nodes separate the blocks the way markup line breaks
                // would.
                paper.AddMarkupContent(16, "\n\n            ");

                paper.OpenElement(17, "div");
                paper.AddAttribute(18, "class", "d-flex justify-center mb-4");
                paper.OpenComponent<MudText>(19);
                paper.AddComponentParameter(20, "Color", TitleColor);
                paper.AddComponentParameter(21, "Class", "typo__500--18");
                paper.AddAttribute(22, "ChildContent", (RenderFragment)(title => title.AddContent(23, Title)));
                paper.CloseComponent();
                paper.CloseElement();
                paper.AddMarkupContent(24, "\n\n            ");

                paper.OpenComponent<MudText>(25);
                paper.AddComponentParameter(26, "Class", "typo__400--16 color-neutral--500");
                paper.AddComponentParameter(27, "Align", Align.Center);
                paper.AddAttribute(28, "ChildContent", (RenderFragment)(message => message.AddContent(29, Message)));
                paper.CloseComponent();
                paper.AddMarkupContent(30, "\n\n            ");

                paper.OpenElement(31, "div");
                paper.AddAttribute(32, "class", "mt-8 d-flex justify-center gap-2");
                // The cancel branch owns sequence numbers 33 to 41 and the OK button continues at
                // 42, so the OK button's numbers do not change whether or not this branch renders,
                // and Blazor can still match it between renders.
                if (ShowCancel)
                {
                    paper.OpenComponent<MudButton>(33);
                    paper.AddComponentParameter(34, "Class", "color-neutral--700 typo__500--16 platform-btn alert-dialog__cancel--btn rounded-lg");
                    paper.AddComponentParameter(35, "Color", Color.Transparent);
                    paper.AddComponentParameter(36, "Variant", Variant.Outlined);
                    paper.AddComponentParameter(37, "DropShadow", false);
                    paper.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClick));
                    paper.AddComponentParameter(39, "FullWidth", true);
                    // An empty or null CancelTitle shows CallbackResource.CloseButton instead, so
                    // the button never renders without a label.
                    paper.AddAttribute(40, "ChildContent", (RenderFragment)(cancel =>
                        cancel.AddContent(41, string.IsNullOrEmpty(CancelTitle) ? CallbackResource.CloseButton : CancelTitle)));
                    paper.CloseComponent();
                }
                paper.OpenComponent<MudButton>(42);
                paper.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOkClick));
                paper.AddComponentParameter(44, "Class", "color-base--white typo__500--16 platform-btn alert-dialog__submit--btn rounded-lg");
                // For example, with OkColor left null and IconColor at its default Color.Info, the
                // OK button renders in Color.Info.
                paper.AddComponentParameter(45, "Color", OkColor ?? IconColor);
                paper.AddComponentParameter(46, "DropShadow", false);
                paper.AddComponentParameter(47, "Variant", Variant.Filled);
                paper.AddComponentParameter(48, "FullWidth", true);
                paper.AddAttribute(49, "ChildContent", (RenderFragment)(ok =>
                {
                    ok.OpenComponent<MudText>(50);
                    // OkText defaults to "OK" and is wrapped in a MudText inside the button.
                    ok.AddAttribute(51, "ChildContent", (RenderFragment)(okText => okText.AddContent(52, OkText)));
                    ok.CloseComponent();
                }));
                paper.CloseComponent();
                paper.CloseElement();
            }));
            dialog.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
