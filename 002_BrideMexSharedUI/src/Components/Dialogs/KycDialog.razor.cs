/*
 * Shows a MudBlazor dialog asking the user to send identity documents and a selfie video. The
 * whole tree is built by hand in BuildRenderTree, with text from CloudSimCardResource strings, an
 * info alert fed by one shared Error instance, and two buttons. The Close button calls
 * OnCancelClick. The Chat button calls OnChatClick, which opens the admin chat through the
 * injected IAdminChatService and then reuses OnCancelClick, so both buttons end in
 * MudDialog.Cancel. The component must be opened through MudBlazor's dialog service, so that the
 * cascading MudDialogInstance is set before either button is clicked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dialogs;

public class KycDialog : ComponentBase
{
    /// <summary>
    /// Built once per component instance. The same reference is passed as the AlertMessage Error
    /// parameter on every render, with a fixed Info type and two resource strings.
    /// </summary>
    private readonly Error _sendDocumentAlert = new()
    {
        FormattedType = AlertType.Info,
        Message = @CloudSimCardResource.SendDocumentsOnChatBox,
        Description = @CloudSimCardResource.SendDocumentsMessage,
    };

    /// <summary>
    /// Cascaded by the enclosing MudBlazor dialog. The null! initializer only quiets the nullable
    /// warning, so both click handlers depend on the dialog having supplied this value.
    /// </summary>
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = null!;

    [Inject] private IAdminChatService AdminChatService { get; set; } = null!;

    /// <summary>
    /// Opens the chat first and then closes this dialog. The dialog's result is a cancellation on
    /// this path too, so a caller awaiting it cannot tell Chat from Close.
    /// </summary>
    protected void OnChatClick()
    {
        AdminChatService.Open();
        OnCancelClick();
    }

    protected void OnCancelClick()
    {
        MudDialog.Cancel();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each sequence number is a fixed literal tied to its position in this method, so the
        // renderer's diff can match frames between renders. They must stay unique and in
        // increasing order here.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "rounded-12 mx-2");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudPaper>(3);
            content.AddComponentParameter(4, "Elevation", 0);
            content.AddAttribute(5, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenElement(6, "div");
                paper.AddAttribute(7, "class", "cloud-sim-card__kyc d-flex");

                paper.OpenElement(8, "div");
                paper.AddAttribute(9, "class", "pa-4");
                // The icon string is inserted as raw HTML through MarkupString, without any
                // encoding.
                paper.AddContent(10, (MarkupString)BrideMexIcons.KYC_IDENTITY);
                paper.CloseElement();
                paper.AddMarkupContent(11, "\n                ");

                paper.OpenElement(12, "div");
                paper.AddAttribute(13, "class", "pa-4");

                paper.OpenComponent<MudText>(14);
                paper.AddComponentParameter(15, "Class", "my-2 mb-6 typo__400--14 color-neutral--500");
                paper.AddAttribute(16, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(17, CloudSimCardResource.SendOneOfIDCards)));
                paper.CloseComponent();
                paper.AddMarkupContent(18, "\n\n                    ");

                paper.OpenComponent<MudText>(19);
                paper.AddComponentParameter(20, "Class", "typo__400--14 color-neutral--500");
                paper.AddAttribute(21, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(22, CloudSimCardResource.RecordASelfieFromYourself)));
                paper.CloseComponent();
                paper.AddMarkupContent(23, "\n\n                    ");

                paper.OpenComponent<MudText>(24);
                paper.AddComponentParameter(25, "Class", "my-2 cloud-sim-card__record-text typo__400--14 color-neutral--900");
                paper.AddAttribute(26, "ChildContent", (RenderFragment)(text =>
                {
                    // Each placeholder text gets literal square brackets inside a span. The two
                    // spans are then substituted into VideoRecordingText as {0} and {1}, and the
                    // cast to MarkupString lets the spans render as HTML. For example, the format
                    // "Say {0} then {1}" with parts A and B gives Say <span>[A]</span> then
                    // <span>[B]</span>. A format with an index above {1} makes string.Format throw
                    // a FormatException.
                    var firstPart = $"<span>[{CloudSimCardResource.VideoRecordingText0}]</span>";
                    var secondPart = $"<span>[{CloudSimCardResource.VideoRecordingText1}]</span>";
                    text.AddContent(27, (MarkupString)string.Format(CloudSimCardResource.VideoRecordingText, firstPart, secondPart));
                }));
                paper.CloseComponent();

                // The first call closes the inner pa-4 div and the second closes the outer
                // cloud-sim-card__kyc div, so the alert and buttons sit outside that flex row.
                paper.CloseElement();
                paper.CloseElement();
                paper.AddMarkupContent(28, "\n            ");

                paper.OpenComponent<AlertMessage>(29);
                paper.AddComponentParameter(30, "Class", "cloud-sim-card__kyc-alert");
                paper.AddComponentParameter(31, "Show", true);
                paper.AddComponentParameter(32, "Error", _sendDocumentAlert);
                paper.CloseComponent();
                paper.AddMarkupContent(33, "\n            ");

                paper.OpenElement(34, "div");
                paper.AddAttribute(35, "class", "d-flex justify-center mb-4 gap-2");

                paper.OpenComponent<MudButton>(36);
                paper.AddComponentParameter(37, "Class", "platform-btn cloud-sim-card__close-btn");
                paper.AddComponentParameter(38, "Color", Color.Default);
                paper.AddComponentParameter(39, "Variant", Variant.Outlined);
                paper.AddComponentParameter(40, "DropShadow", false);
                // The callback is created with this as the receiver, so this component re-renders
                // after the handler runs.
                paper.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClick));
                paper.AddComponentParameter(42, "FullWidth", true);
                paper.AddAttribute(43, "ChildContent", (RenderFragment)(button =>
                    button.AddContent(44, CloudSimCardResource.Close)));
                paper.CloseComponent();
                paper.AddMarkupContent(45, "\n                ");

                paper.OpenComponent<MudButton>(46);
                // Wired to OnChatClick, which opens the chat and then closes the dialog.
                paper.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnChatClick));
                paper.AddComponentParameter(48, "Class", "platform-btn rounded-lg");
                paper.AddComponentParameter(49, "Color", Color.Primary);
                paper.AddComponentParameter(50, "DropShadow", false);
                paper.AddComponentParameter(51, "Variant", Variant.Filled);
                paper.AddComponentParameter(52, "FullWidth", true);
                paper.AddAttribute(53, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<MudText>(54);
                    button.AddAttribute(55, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(56, CloudSimCardResource.Chat)));
                    button.CloseComponent();
                }));
                paper.CloseComponent();

                paper.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
