/*
 * Shows the details of one purchase-history payment as a MudBlazor dialog, built in C# instead of
 * Razor markup. Everything shown is read from the Content model on each render. The payment status
 * picks the inline icon (SvgImage), the title color (StatusColor) and whether the balance rows
 * appear. Money values are formatted with the culture from the injected IBaseInfoServices. The
 * only interaction is the Close button, which cancels the cascading dialog instance. The component
 * must be opened through MudBlazor's dialog service with Content set, because the dialog instance
 * and the model are used without null checks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.PurchaseHistory;
using BrideMex.SharedUI.Components.Common;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.PurchaseHistory;

/// <summary>
/// Derives from ComponentBase and overrides BuildRenderTree directly, so there is no companion
/// markup. Each layout change has to be made in the builder calls below, keeping the Open/Close
/// pairs balanced.
/// </summary>
public class PurchaseHistoryDetailsDialog : ComponentBase
{
    /// <summary>
    /// The record being displayed. It is declared non-null with null!, and every computed property
    /// dereferences it. The caller must pass it as a dialog parameter, or the first render throws a
    /// NullReferenceException.
    /// </summary>
    [Parameter]
    public PurchaseHistoryDetailsModel Content { get; set; } = null!;

    /// <summary>
    /// Supplied by MudBlazor when this component is shown through its dialog service. If the
    /// component is rendered some other way, this stays null and OnCloseClick will throw.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// Used only for BaseInfo.UserCulture, which formats the balance and amount values in the grid.
    /// </summary>
    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = null!;

    /// <summary>
    /// Picks raw SVG markup for the status header. Done and Succeeded share one image, Canceled and
    /// Failed share another, and Refund has its own. Any other status yields an empty string, and
    /// the header then renders no icon. The text is later wrapped in a MarkupString and inserted
    /// unencoded, so only constant markup like this should be returned here.
    /// </summary>
    private string SvgImage => Content.PaymentStatusName switch
    {
        PaymentStatusType.Done or PaymentStatusType.Succeeded => @"<svg width=""88"" height=""88"" viewBox=""0 0 88 88"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
        <circle cx=""44"" cy=""44"" r=""44"" fill=""#24A148""/>
        <path d=""M43.9668 53.2463C44.16 53.2463 44.3283 53.1711 44.4719 53.0206C44.6155 52.8702 44.6873 52.6984 44.6873 52.5053V51.577C45.8839 51.4813 46.889 51.0847 47.7027 50.3873C48.5164 49.6899 48.9232 48.7506 48.9232 47.5694C48.9232 46.4736 48.6108 45.5984 47.986 44.9437C47.3612 44.289 46.2668 43.6976 44.7027 43.1694C43.2514 42.6771 42.2903 42.2117 41.8193 41.7732C41.3484 41.3348 41.1129 40.7446 41.1129 40.0027C41.1129 39.2882 41.3822 38.7151 41.9206 38.2835C42.4591 37.8518 43.1745 37.636 44.0668 37.636C44.6343 37.636 45.1356 37.7446 45.5707 37.9617C46.0057 38.1788 46.3831 38.4916 46.7027 38.9001C46.8155 39.0266 46.9595 39.1168 47.1347 39.1706C47.31 39.2245 47.4752 39.2129 47.6303 39.136C47.8276 39.0471 47.9561 38.907 48.0158 38.7155C48.0754 38.5241 48.0446 38.3497 47.9232 38.1925C47.5454 37.6762 47.0864 37.2647 46.5463 36.9578C46.0061 36.651 45.4087 36.4685 44.754 36.4104V35.495C44.754 35.3018 44.6822 35.1335 44.5386 34.9899C44.395 34.8463 44.2266 34.7745 44.0335 34.7745C43.8403 34.7745 43.6685 34.8463 43.5181 34.9899C43.3677 35.1335 43.2925 35.3018 43.2925 35.495V36.4104C42.142 36.566 41.2497 36.9728 40.6155 37.6309C39.9814 38.289 39.6643 39.0796 39.6643 40.0027C39.6643 41.0403 39.9497 41.8621 40.5207 42.4681C41.0916 43.074 42.148 43.6659 43.6899 44.2437C45.2335 44.8266 46.2523 45.3403 46.7463 45.7847C47.2403 46.2292 47.4873 46.8241 47.4873 47.5694C47.4873 48.4053 47.1574 49.069 46.4976 49.5604C45.8377 50.0518 45.0788 50.2976 44.2206 50.2976C43.4745 50.2976 42.7926 50.1112 42.1751 49.7386C41.5576 49.366 41.0693 48.8489 40.7104 48.1873C40.6249 48.0437 40.5048 47.9369 40.3501 47.8668C40.1954 47.7967 40.04 47.7869 39.8838 47.8374C39.6612 47.9323 39.5108 48.0703 39.4327 48.2515C39.3546 48.4326 39.3805 48.6198 39.5104 48.8129C39.9463 49.5463 40.4677 50.1279 41.0745 50.5578C41.6813 50.9877 42.3984 51.3052 43.2258 51.5104V52.5258C43.2258 52.7275 43.301 52.898 43.4514 53.0373C43.6019 53.1766 43.7736 53.2463 43.9668 53.2463ZM44.0024 56.6668C42.2231 56.6668 40.5627 56.3433 39.0212 55.6964C37.4797 55.0494 36.1366 54.1539 34.9921 53.0099C33.8475 51.8658 32.9516 50.5233 32.3044 48.9825C31.6571 47.4417 31.3335 45.7816 31.3335 44.0024C31.3335 42.2368 31.657 40.5832 32.3039 39.0417C32.9508 37.5002 33.8463 36.1571 34.9904 35.0126C36.1345 33.868 37.4769 32.9687 39.0178 32.3146C40.5586 31.6605 42.2187 31.3335 43.9979 31.3335C45.7635 31.3335 47.417 31.6604 48.9586 32.3142C50.5001 32.9679 51.8431 33.8669 52.9877 35.0109C54.1323 36.155 55.0316 37.4974 55.6857 39.0383C56.3397 40.5791 56.6668 42.2323 56.6668 43.9979C56.6668 45.7772 56.3399 47.4375 55.6861 48.9791C55.0323 50.5206 54.1334 51.8636 52.9893 53.0082C51.8453 54.1528 50.5028 55.0487 48.962 55.6959C47.4212 56.3431 45.7679 56.6668 44.0024 56.6668Z"" fill=""white""/>
        </svg>",
        PaymentStatusType.Canceled or PaymentStatusType.Failed => @"<svg width=""88"" height=""88"" viewBox=""0 0 88 88"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
        <circle cx=""44"" cy=""44"" r=""44"" fill=""#DA1E28""/>
        <path d=""M43.9666 53.2463C44.1597 53.2463 44.3281 53.1711 44.4717 53.0206C44.6153 52.8702 44.6871 52.6984 44.6871 52.5053V51.577C45.8836 51.4813 46.8888 51.0847 47.7024 50.3873C48.5161 49.6899 48.923 48.7506 48.923 47.5694C48.923 46.4736 48.6106 45.5984 47.9858 44.9437C47.361 44.289 46.2665 43.6976 44.7024 43.1694C43.2512 42.6771 42.29 42.2117 41.8191 41.7732C41.3482 41.3348 41.1127 40.7446 41.1127 40.0027C41.1127 39.2882 41.3819 38.7151 41.9204 38.2835C42.4589 37.8518 43.1742 37.636 44.0666 37.636C44.6341 37.636 45.1354 37.7446 45.5704 37.9617C46.0055 38.1788 46.3828 38.4916 46.7025 38.9001C46.8153 39.0266 46.9593 39.1168 47.1345 39.1706C47.3097 39.2245 47.4749 39.2129 47.6301 39.136C47.8274 39.0471 47.9559 38.907 48.0155 38.7155C48.0752 38.5241 48.0443 38.3497 47.923 38.1925C47.5452 37.6762 47.0862 37.2647 46.546 36.9578C46.0058 36.651 45.4084 36.4685 44.7537 36.4104V35.495C44.7537 35.3018 44.6819 35.1335 44.5384 34.9899C44.3948 34.8463 44.2264 34.7745 44.0332 34.7745C43.8401 34.7745 43.6683 34.8463 43.5179 34.9899C43.3674 35.1335 43.2922 35.3018 43.2922 35.495V36.4104C42.1418 36.566 41.2495 36.9728 40.6153 37.6309C39.9811 38.289 39.664 39.0796 39.664 40.0027C39.664 41.0403 39.9495 41.8621 40.5204 42.4681C41.0914 43.074 42.1478 43.6659 43.6897 44.2437C45.2332 44.8266 46.252 45.3403 46.7461 45.7847C47.2401 46.2292 47.4871 46.8241 47.4871 47.5694C47.4871 48.4053 47.1572 49.069 46.4973 49.5604C45.8375 50.0518 45.0785 50.2976 44.2204 50.2976C43.4742 50.2976 42.7924 50.1112 42.1749 49.7386C41.5574 49.366 41.0691 48.8489 40.7101 48.1873C40.6247 48.0437 40.5046 47.9369 40.3499 47.8668C40.1952 47.7967 40.0398 47.7869 39.8836 47.8374C39.6609 47.9323 39.5105 48.0703 39.4325 48.2515C39.3543 48.4326 39.3802 48.6198 39.5102 48.8129C39.9461 49.5463 40.4674 50.1279 41.0743 50.5578C41.6811 50.9877 42.3982 51.3052 43.2256 51.5104V52.5258C43.2256 52.7275 43.3008 52.898 43.4512 53.0373C43.6016 53.1766 43.7734 53.2463 43.9666 53.2463ZM44.0021 56.6668C42.2229 56.6668 40.5625 56.3433 39.021 55.6964C37.4794 55.0494 36.1364 54.1539 34.9918 53.0099C33.8472 51.8658 32.9513 50.5233 32.3041 48.9825C31.6569 47.4417 31.3333 45.7816 31.3333 44.0024C31.3333 42.2368 31.6567 40.5832 32.3037 39.0417C32.9506 37.5002 33.8461 36.1571 34.9902 35.0126C36.1342 33.868 37.4767 32.9687 39.0175 32.3146C40.5584 31.6605 42.2184 31.3335 43.9977 31.3335C45.7632 31.3335 47.4168 31.6604 48.9583 32.3142C50.4998 32.9679 51.8429 33.8669 52.9875 35.0109C54.132 36.155 55.0314 37.4974 55.6854 39.0383C56.3395 40.5791 56.6665 42.2323 56.6665 43.9979C56.6665 45.7772 56.3396 47.4375 55.6859 48.9791C55.0321 50.5206 54.1332 51.8636 52.9891 53.0082C51.845 54.1528 50.5026 55.0487 48.9618 55.6959C47.4209 56.3431 45.7677 56.6668 44.0021 56.6668Z"" fill=""white""/>
        </svg>",
        PaymentStatusType.Refund => @"<svg width=""88"" height=""88"" viewBox=""0 0 88 88"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
        <circle cx=""44"" cy=""44"" r=""44"" fill=""#1D1A22""/>
        <mask id=""mask0_1274_44634"" style=""mask-type:alpha"" maskUnits=""userSpaceOnUse"" x=""28"" y=""28"" width=""32"" height=""32"">
        <rect x=""28"" y=""28"" width=""32"" height=""32"" fill=""#D9D9D9""/>
        </mask>
        <g mask=""url(#mask0_1274_44634)"">
        <path d=""M43.9668 53.2463C44.16 53.2463 44.3283 53.1711 44.4719 53.0206C44.6155 52.8702 44.6873 52.6984 44.6873 52.5053V51.577C45.8839 51.4813 46.889 51.0847 47.7027 50.3873C48.5164 49.6899 48.9232 48.7506 48.9232 47.5694C48.9232 46.4736 48.6108 45.5984 47.986 44.9437C47.3612 44.289 46.2668 43.6976 44.7027 43.1694C43.2514 42.6771 42.2903 42.2117 41.8193 41.7732C41.3484 41.3348 41.1129 40.7446 41.1129 40.0027C41.1129 39.2882 41.3822 38.7151 41.9206 38.2835C42.4591 37.8518 43.1745 37.636 44.0668 37.636C44.6343 37.636 45.1356 37.7446 45.5707 37.9617C46.0057 38.1788 46.3831 38.4916 46.7027 38.9001C46.8155 39.0266 46.9595 39.1168 47.1347 39.1706C47.31 39.2245 47.4752 39.2129 47.6303 39.136C47.8276 39.0471 47.9561 38.907 48.0158 38.7155C48.0754 38.5241 48.0446 38.3497 47.9232 38.1925C47.5454 37.6762 47.0864 37.2647 46.5463 36.9578C46.0061 36.651 45.4087 36.4685 44.754 36.4104V35.495C44.754 35.3018 44.6822 35.1335 44.5386 34.9899C44.395 34.8463 44.2266 34.7745 44.0335 34.7745C43.8403 34.7745 43.6685 34.8463 43.5181 34.9899C43.3677 35.1335 43.2925 35.3018 43.2925 35.495V36.4104C42.142 36.566 41.2497 36.9728 40.6155 37.6309C39.9814 38.289 39.6643 39.0796 39.6643 40.0027C39.6643 41.0403 39.9497 41.8621 40.5207 42.4681C41.0916 43.074 42.148 43.6659 43.6899 44.2437C45.2335 44.8266 46.2523 45.3403 46.7463 45.7847C47.2403 46.2292 47.4873 46.8241 47.4873 47.5694C47.4873 48.4053 47.1574 49.069 46.4976 49.5604C45.8377 50.0518 45.0788 50.2976 44.2206 50.2976C43.4745 50.2976 42.7926 50.1112 42.1751 49.7386C41.5576 49.366 41.0693 48.8489 40.7104 48.1873C40.6249 48.0437 40.5048 47.9369 40.3501 47.8668C40.1954 47.7967 40.04 47.7869 39.8838 47.8374C39.6612 47.9323 39.5108 48.0703 39.4327 48.2515C39.3546 48.4326 39.3805 48.6198 39.5104 48.8129C39.9463 49.5463 40.4677 50.1279 41.0745 50.5578C41.6813 50.9877 42.3984 51.3052 43.2258 51.5104V52.5258C43.2258 52.7275 43.301 52.898 43.4514 53.0373C43.6019 53.1766 43.7736 53.2463 43.9668 53.2463ZM44.0024 56.6668C42.2231 56.6668 40.5627 56.3433 39.0212 55.6964C37.4797 55.0494 36.1366 54.1539 34.9921 53.0099C33.8475 51.8658 32.9516 50.5233 32.3044 48.9825C31.6571 47.4417 31.3335 45.7816 31.3335 44.0024C31.3335 42.2368 31.657 40.5832 32.3039 39.0417C32.9508 37.5002 33.8463 36.1571 34.9904 35.0126C36.1345 33.868 37.4769 32.9687 39.0178 32.3146C40.5586 31.6605 42.2187 31.3335 43.9979 31.3335C45.7635 31.3335 47.417 31.6604 48.9586 32.3142C50.5001 32.9679 51.8431 33.8669 52.9877 35.0109C54.1323 36.155 55.0316 37.4974 55.6857 39.0383C56.3397 40.5791 56.6668 42.2323 56.6668 43.9979C56.6668 45.7772 56.3399 47.4375 55.6861 48.9791C55.0323 50.5206 54.1334 51.8636 52.9893 53.0082C51.8453 54.1528 50.5028 55.0487 48.962 55.6959C47.4212 56.3431 45.7679 56.6668 44.0024 56.6668Z"" fill=""white""/>
        </g>
        </svg>",
        _ => string.Empty
    };

    /// <summary>
    /// Title color follows the same status grouping as SvgImage. Success is used for Done/Succeeded
    /// and Error for Canceled/Failed. Refund and any unlisted status both fall back to Dark.
    /// </summary>
    private Color StatusColor => Content.PaymentStatusName switch
    {
        PaymentStatusType.Done or PaymentStatusType.Succeeded => Color.Success,
        PaymentStatusType.Canceled or PaymentStatusType.Failed => Color.Error,
        PaymentStatusType.Refund => Color.Dark,
        _ => Color.Dark
    };

    /// <summary>
    /// Handler for the Close button, wired up in the DialogActions fragment.
    /// </summary>
    private void OnCloseClick()
    {
        // Cancel closes the dialog with a canceled result, so a caller awaiting the dialog's
        // result sees a cancellation rather than data.
        MudDialog.Cancel();
    }

    /// <summary>
    /// Sequence numbers passed to the builder are fixed literals so Blazor's diff can match frames
    /// between renders. Gaps in the numbering are harmless. If frames are added, give them new
    /// literal numbers instead of computing them, or the diff will mismatch and rebuild parts of
    /// the tree.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The outer MudDialog gets two template parameters, DialogContent and DialogActions, each
        // passed as a RenderFragment attribute. The final CloseComponent call closes this
        // component.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "Class", "rounded-12");
        // The content lambda runs when MudDialog renders the fragment, not when BuildRenderTree
        // runs. So Content and the status properties are read at that moment.
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(3, "div");
            content.AddAttribute(4, "Class", "d-flex flex-column align-center pt-6");
            // MarkupString makes Blazor insert SvgImage as raw HTML instead of escaped text. When
            // the status has no image, the empty string adds nothing visible.
            content.AddContent(5, new MarkupString(SvgImage));

            // Title line: the YourPaymentWas resource, a space, then the status's description
            // string. For example, a Failed payment shows the resource text followed by the
            // description attached to PaymentStatusType.Failed.
            content.OpenComponent<MudText>(7);
            content.AddAttribute(8, "Class", "typo__500--20 my-4 purchase-history__details-title");
            content.AddAttribute(9, "Color", StatusColor);
            content.AddAttribute(10, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(11, PurchaseHistoryResource.YourPaymentWas);
                title.AddContent(12, " ");
                title.AddContent(13, EnumerationExtension.ToDescriptionString(Content.PaymentStatusName));
            }));
            content.CloseComponent();

            // A flat paper (Elevation 0) holding a grid. Each row is a full-width MudItem (xs 12)
            // that uses justify-space-between to push the label to the left and the value to the
            // right.
            content.OpenComponent<MudPaper>(15);
            content.AddAttribute(16, "Elevation", 0);
            content.AddAttribute(17, "Class", "mt-4 pa-4 purchase-history__details-paper");
            content.AddAttribute(18, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(19);
                paper.AddAttribute(20, "Class", "px-4 py-1");
                paper.AddAttribute(21, "ChildContent", (RenderFragment)(grid =>
                {
                    // Transaction row. The visible value is a shortened form of TrxKey, while the
                    // copy button still receives the full key.
                    grid.OpenComponent<MudItem>(22);
                    grid.AddAttribute(23, "xs", 12);
                    grid.AddAttribute(24, "Class", "d-flex justify-space-between px-0 py-2");
                    grid.AddAttribute(25, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(26);
                        item.AddAttribute(27, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(28, PurchaseHistoryResource.TransactionId);
                        }));
                        item.CloseComponent();

                        item.OpenComponent<MudText>(30);
                        item.AddAttribute(31, "ChildContent", (RenderFragment)(text =>
                        {
                            // The limit of 15 is handed to MakeShortFromBegin only for display.
                            // Copying always uses the untrimmed Content.TrxKey passed to
                            // CopyToClipboard below.
                            text.AddContent(32, StringExtension.MakeShortFromBegin(Content.TrxKey, 15));
                            text.AddContent(33, " ");
                            // CopyToClipboard is nested inside the same MudText as the shortened
                            // value, so the icon sits inline right after it.
                            text.OpenComponent<CopyToClipboard>(34);
                            text.AddAttribute(35, "Text", Content.TrxKey);
                            text.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    // Reference row, built the same way as the transaction row but for
                    // ReferenceId.
                    grid.OpenComponent<MudItem>(37);
                    grid.AddAttribute(38, "xs", 12);
                    grid.AddAttribute(39, "Class", "d-flex justify-space-between px-0 py-2");
                    grid.AddAttribute(40, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(41);
                        item.AddAttribute(42, "ChildContent", (RenderFragment)(text =>
                        {
                            // The label is composed at render time: the payment method name, a
                            // space, then the ReferenceId resource text. An empty
                            // PaymentMethodName leaves the label starting with a space.
                            text.AddContent(43, Content.PaymentMethodName);
                            text.AddContent(44, " ");
                            text.AddContent(45, PurchaseHistoryResource.ReferenceId);
                        }));
                        item.CloseComponent();

                        item.OpenComponent<MudText>(47);
                        item.AddAttribute(48, "ChildContent", (RenderFragment)(text =>
                        {
                            // Same pattern as TrxKey: the shortened text is shown, and the full
                            // ReferenceId goes to the copy button.
                            text.AddContent(49, StringExtension.MakeShortFromBegin(Content.ReferenceId, 15));
                            text.AddContent(50, " ");
                            text.OpenComponent<CopyToClipboard>(51);
                            text.AddAttribute(52, "Text", Content.ReferenceId);
                            text.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();

                    // Balance rows appear only when all three conditions hold: the status is Done
                    // or Succeeded, and both BalanceBefore and BalanceAfter are non-null. A Failed
                    // payment with both balances set shows neither row. A Succeeded payment with
                    // only BalanceAfter null also shows neither row, because the two rows are
                    // emitted together or not at all. The frames inside this block use their own
                    // sequence numbers (53–75), so the diff can add or remove them cleanly when
                    // the condition changes.
                    if (Content is { PaymentStatusName: PaymentStatusType.Done or PaymentStatusType.Succeeded, BalanceBefore: not null, BalanceAfter: not null })
                    {
                        grid.OpenComponent<MudItem>(53);
                        grid.AddAttribute(54, "xs", 12);
                        grid.AddAttribute(55, "Class", "d-flex justify-space-between px-0 py-2");
                        grid.AddAttribute(56, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(57);
                            item.AddAttribute(58, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(59, PurchaseHistoryResource.BalanceBefore);
                            }));
                            item.CloseComponent();

                            item.OpenComponent<MudText>(61);
                            item.AddAttribute(62, "ChildContent", (RenderFragment)(text =>
                            {
                                // Only reached when BalanceBefore is known to be non-null from the
                                // pattern check above. It is formatted with the user's culture and
                                // the same third argument as the other money values, so all three
                                // read consistently.
                                text.AddContent(63, CurrencyUtil.ToFormattedString(Content.BalanceBefore, BaseInfo.UserCulture, true));
                            }));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(65);
                        grid.AddAttribute(66, "xs", 12);
                        grid.AddAttribute(67, "Class", "d-flex justify-space-between px-0 py-2");
                        grid.AddAttribute(68, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudText>(69);
                            item.AddAttribute(70, "ChildContent", (RenderFragment)(text =>
                            {
                                text.AddContent(71, PurchaseHistoryResource.BalanceAfter);
                            }));
                            item.CloseComponent();

                            item.OpenComponent<MudText>(73);
                            item.AddAttribute(74, "ChildContent", (RenderFragment)(text =>
                            {
                                // Same formatting as BalanceBefore, applied to the balance after
                                // the payment.
                                text.AddContent(75, CurrencyUtil.ToFormattedString(Content.BalanceAfter, BaseInfo.UserCulture, true));
                            }));
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }

                    // The purchase amount row is always shown, whatever the status. It comes after
                    // the optional balance rows, so for successful payments it is the last line of
                    // the grid.
                    grid.OpenComponent<MudItem>(76);
                    grid.AddAttribute(77, "xs", 12);
                    grid.AddAttribute(78, "Class", "d-flex justify-space-between px-0 py-2");
                    grid.AddAttribute(79, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(80);
                        item.AddAttribute(81, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddContent(82, PurchaseHistoryResource.PurchaseAmount);
                        }));
                        item.CloseComponent();

                        item.OpenComponent<MudText>(84);
                        item.AddAttribute(85, "ChildContent", (RenderFragment)(text =>
                        {
                            // Amount is formatted without any status check, so refunds and
                            // failures show the same formatted value as successful payments.
                            text.AddContent(86, CurrencyUtil.ToFormattedString(Content.Amount, BaseInfo.UserCulture, true));
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            content.CloseComponent();

            content.CloseElement();
        }));
        // The actions slot holds a single full-width outlined button with a transparent background
        // and no shadow.
        builder.AddAttribute(87, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(88);
            actions.AddAttribute(89, "Class", "platform-btn rounded-lg typo__700--16 ma-4 purchase-history__details-close-btn");
            actions.AddAttribute(90, "Color", Color.Transparent);
            actions.AddAttribute(91, "DropShadow", false);
            // The factory is given this component as the callback receiver. After OnCloseClick
            // runs, Blazor treats the event as handled by this component.
            actions.AddAttribute(92, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClick));
            actions.AddAttribute(93, "FullWidth", true);
            actions.AddAttribute(94, "Variant", Variant.Outlined);
            // The button text comes from the CloseButton resource, so it follows the active UI
            // culture rather than being fixed in code.
            actions.AddAttribute(95, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(96, PurchaseHistoryResource.CloseButton);
            }));
            actions.CloseComponent();
        }));
        // Closes the MudDialog component opened at the start of BuildRenderTree. Every Open call
        // in the fragments above must have a matching Close for the render tree to be valid.
        builder.CloseComponent();
    }
}
