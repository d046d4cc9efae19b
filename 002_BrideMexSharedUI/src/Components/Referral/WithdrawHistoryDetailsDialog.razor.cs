/*
 * Shows a read-only MudBlazor dialog with the details of one referral withdrawal, built by hand in
 * BuildRenderTree rather than Razor markup. The Content parameter drives everything: its status
 * picks the icon and heading colour. Its date, amounts, wallet address and transaction hash fill a
 * five-row grid, formatted with the user's time zone and culture from IBaseInfoServices. The
 * wallet address and hash are shown through MakeShortFromMiddle next to a copy button that holds
 * the full value. The single Close button cancels the cascaded dialog instance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.SharedUI.Components.Common;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Referral;

/// <summary>
/// Content must be set before the first render, because the status properties and render methods
/// read it without a null check.
/// </summary>
public class WithdrawHistoryDetailsDialog : ComponentBase
{
    [Parameter]
    public Account.Domain.Models.Referral.WithdrawHistory Content { get; set; }

    /// <summary>
    /// This instance comes from an enclosing MudBlazor dialog, and closing goes through it. The
    /// component therefore only works when it is shown as a dialog.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; }

    /// <summary>
    /// Rejected, Pending and Confirmed each map to an icon. Any other status yields an empty
    /// string, which renders nothing.
    /// </summary>
    private string SvgImage
    {
        get
        {
            return Content.Status switch
            {
                WithdrawStatusType.Rejected => BrideMexIcons.WITHDRAW_HISTORY_DETAIL_FAILED,
                WithdrawStatusType.Pending => BrideMexIcons.WITHDRAW_HISTORY_DETAIL_PENDING,
                WithdrawStatusType.Confirmed => BrideMexIcons.WITHDRAW_HISTORY_DETAIL_SUCCESSFUL,
                _ => string.Empty,
            };
        }
    }

    /// <summary>
    /// Only Confirmed and Rejected get a distinct colour; Pending and any unexpected status both
    /// fall back to Color.Default.
    /// </summary>
    private Color StatusColor
    {
        get
        {
            return Content.Status switch
            {
                WithdrawStatusType.Confirmed => Color.Success,
                WithdrawStatusType.Rejected => Color.Error,
                WithdrawStatusType.Pending => Color.Default,
                _ => Color.Default,
            };
        }
    }

    /// <summary>
    /// Cancel closes the dialog with a canceled result rather than returning data to the caller.
    /// </summary>
    private void OnCloseClick() => MudDialog.Cancel();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The body and footer are passed as RenderFragment delegates in the DialogContent and
        // DialogActions slots. Sequence numbers are fixed literals so that Blazor's diff can match
        // frames across renders.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "Class", "rounded-12");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)RenderDialogContent);
        builder.AddAttribute(3, "DialogActions", (RenderFragment)RenderDialogActions);
        builder.CloseComponent();
    }

    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "Class", "d-flex flex-column align-center pt-6");
        // The icon string is inserted as raw markup through MarkupString, not as encoded text, so
        // it is rendered as markup.
        builder.AddContent(2, (MarkupString)SvgImage);

        builder.OpenComponent<MudText>(3);
        builder.AddAttribute(4, "Class", "typo__500--20 my-4");
        builder.AddAttribute(5, "Color", StatusColor);
        // The heading is built from the localized Withdraw word, a space, then the status's
        // description string.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(status =>
        {
            status.AddContent(0, ReferralResource.Withdraw);
            status.AddContent(1, " ");
            status.AddContent(2, Content.Status.ToDescriptionString());
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudPaper>(7);
        builder.AddAttribute(8, "Elevation", 0);
        builder.AddAttribute(9, "Class", "mt-4 pa-4 withdraw-history__details-paper");
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(0);
            paper.AddAttribute(1, "Class", "px-4 py-1");
            paper.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                // The indices 0 to 4 become region sequence numbers in RenderDetailRow. This keeps
                // each row's frames distinct even though the helper reuses the same inner numbers.
                RenderDetailRow(grid, 0, ReferralResource.DateTime,
                    value => value.AddContent(0, DateTimeUtil.ToTimeZoneString(Content.Date, BaseInfo.UserTimeZone, true)));
                // Amount and NetworkFee are both formatted in Content.Currency using the user's
                // culture.
                RenderDetailRow(grid, 1, ReferralResource.WithdrawAmount,
                    value => value.AddContent(0, CurrencyUtil.ToFormattedString(Content.Amount, Content.Currency, BaseInfo.UserCulture, true)));
                RenderDetailRow(grid, 2, ReferralResource.TransactionFee,
                    value => value.AddContent(0, CurrencyUtil.ToFormattedString(Content.NetworkFee, Content.Currency, BaseInfo.UserCulture, true)));
                RenderDetailRow(grid, 3, ReferralResource.DestinationWallet,
                    value => RenderCopyableValue(value, Content.WalletAddress));
                RenderDetailRow(grid, 4, ReferralResource.TxHash,
                    value => RenderCopyableValue(value, Content.TxHash));
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// OpenRegion gives each call its own sequence-number scope, so the helper can number its
    /// frames from 0 on every call. The label and value sit at opposite ends of a full-width
    /// (xs=12) flex row.
    /// </summary>
    private static void RenderDetailRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment value)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "Class", "d-flex justify-space-between px-0 py-2");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(row =>
        {
            row.OpenComponent<MudText>(0);
            row.AddAttribute(1, "Class", "typo__400--14 color-neutral--500");
            row.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
            row.CloseComponent();

            row.OpenComponent<MudText>(3);
            row.AddAttribute(4, "Class", "typo__400--14 color-neutral--900");
            row.AddAttribute(5, "ChildContent", value);
            row.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The visible text is the result of MakeShortFromMiddle(31, 5), but CopyToClipboard receives
    /// the unaltered string, so the full wallet address or hash is what gets copied.
    /// </summary>
    private static void RenderCopyableValue(RenderTreeBuilder builder, string text)
    {
        builder.AddContent(0, text.MakeShortFromMiddle(31, 5));
        builder.AddContent(1, " ");
        builder.OpenComponent<CopyToClipboard>(2);
        builder.AddAttribute(3, "Text", text);
        builder.CloseComponent();
    }

    private void RenderDialogActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "Class", "white-rounded-btn rounded-lg typo__700--16 ma-4 py-4");
        builder.AddAttribute(2, "Color", Color.Transparent);
        builder.AddAttribute(3, "DropShadow", false);
        // Passing this as the receiver routes the click to OnCloseClick and makes Blazor re-render
        // this component afterwards.
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClick));
        builder.AddAttribute(5, "FullWidth", true);
        builder.AddAttribute(6, "Variant", Variant.Outlined);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, ReferralResource.CloseButton)));
        builder.CloseComponent();
    }
}
