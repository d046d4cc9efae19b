/*
 * Shows one phone book contact inside a MudBlazor dialog: a header row with back and close
 * buttons, an avatar, the contact's full name, and one clickable card per phone number. The render
 * tree is written by hand. BuildRenderTree nests dialog, paper and grid, then hands off to
 * RenderGridContent, which stacks RenderHeader, RenderAvatar, the name and RenderPhoneItems as
 * full-width rows. Clicking a phone card closes the dialog with an Ok result carrying that
 * PhoneNumberItem, while back and close both cancel. The component relies on the cascading dialog
 * instance, and SelectedItem must be set before the first render.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models;

namespace BrideMex.SharedUI.Components.Dialogs;

public partial class ContactInfoDialog : ComponentBase
{
    /// <summary>
    /// These are SVG path markup strings passed as the Icon parameter of the buttons and icons
    /// below.
    /// </summary>
    private const string BackIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string CloseIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12 19 6.41z\"/>";
    private const string ChevronRightIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6-6-6z\"/>";

    /// <summary>
    /// This is supplied by the MudBlazor dialog host. Every handler dereferences it with !, so it
    /// is null, and clicking throws, if the component is rendered outside a dialog.
    /// </summary>
    [CascadingParameter] MudDialogInstance? MudDialog { get; set; }
    /// <summary>
    /// FullName, ImageUrl and PhoneItems are read on every render, so a null item fails as soon as
    /// the dialog draws.
    /// </summary>
    [Parameter] public PhoneBookItem SelectedItem { get; set; }

    /// <summary>
    /// Cancel hands the awaiting caller a canceled DialogResult with no data.
    /// </summary>
    protected void OnCloseButton() => MudDialog!.Cancel();

    /// <summary>
    /// Back leaves the contact as closing does: a canceled result.
    /// </summary>
    private void OnBackButton() => MudDialog!.Cancel();

    /// <summary>
    /// Whoever awaits the dialog gets this exact PhoneNumberItem as the Ok result's data. This is
    /// the only path that returns a value.
    /// </summary>
    private void OnPhoneItemClicked(PhoneNumberItem item) => MudDialog!.Close(DialogResult.Ok(item));

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The type is fully qualified because the property named MudDialog hides the
        // MudBlazor.MudDialog type inside this class.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "rounded-12");
        // Parameter names are plain strings here, so a renamed MudBlazor parameter is not caught
        // at compile time.
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudPaper>(3);
            content.AddComponentParameter(4, "Elevation", 0);
            content.AddComponentParameter(5, "Class", "contact-info__paper ml-n5 mr-n5");
            content.AddAttribute(6, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(7);
                paper.AddComponentParameter(8, "Spacing", 1);
                paper.AddComponentParameter(9, "Class", "mr-n6 ml-n6");
                // A method group is passed rather than a captured value, so the grid reads
                // SelectedItem afresh each time it renders.
                paper.AddAttribute(10, "ChildContent", (RenderFragment)RenderGridContent);
                paper.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderGridContent(RenderTreeBuilder builder)
    {
        // All four items use xs 12, so each takes a full row and they stack in this order. The
        // sequence-number gaps leave room for the numbers used by RenderHeader and RenderAvatar,
        // which keeps every number in the component distinct.
        builder.OpenComponent<MudItem>(11);
        builder.AddComponentParameter(12, "xs", 12);
        builder.AddComponentParameter(13, "Class", "d-flex justify-center");
        builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderHeader);
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(29);
        builder.AddComponentParameter(30, "xs", 12);
        builder.AddComponentParameter(31, "Class", "d-flex justify-center");
        builder.AddAttribute(32, "ChildContent", (RenderFragment)RenderAvatar);
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(40);
        builder.AddComponentParameter(41, "xs", 12);
        builder.AddComponentParameter(42, "Class", "mt-4 mb-4 d-flex justify-center");
        builder.AddAttribute(43, "ChildContent", (RenderFragment)(nameItem =>
        {
            nameItem.OpenComponent<MudText>(44);
            nameItem.AddComponentParameter(45, "Class", "color-neutral--900 typo__500--28");
            // AddContent inserts FullName as encoded text, not markup.
            nameItem.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, SelectedItem.FullName)));
            nameItem.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(49);
        builder.AddComponentParameter(50, "xs", 12);
        builder.AddComponentParameter(51, "Class", "mb-n1 contact-info__body");
        builder.AddAttribute(52, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenComponent<MudGrid>(53);
            body.AddComponentParameter(54, "Spacing", 1);
            body.AddComponentParameter(55, "Class", "mb-2 mt-2");
            body.AddAttribute(56, "ChildContent", (RenderFragment)RenderPhoneItems);
            body.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "d-flex flex-grow-1 gap-4 mt-4 mr-4 ml-4");

        builder.OpenComponent<MudIconButton>(17);
        builder.AddComponentParameter(18, "Size", Size.Small);
        // Passing this as the receiver makes the component re-render after the handler runs.
        // Wrapping the handler in an Action discards the MouseEventArgs it does not use.
        builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(OnBackButton)));
        builder.AddComponentParameter(20, "Icon", BackIcon);
        builder.AddComponentParameter(21, "Color", Color.Default);
        builder.CloseComponent();

        // This empty growing div takes up the free space, which pushes the close button to the far
        // edge opposite the back button.
        builder.AddMarkupContent(22, "<div class=\"flex-grow-1\"></div>");

        builder.OpenComponent<MudIconButton>(23);
        builder.AddComponentParameter(24, "Size", Size.Small);
        builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(OnCloseButton)));
        builder.AddComponentParameter(26, "Icon", CloseIcon);
        builder.AddComponentParameter(27, "Color", Color.Default);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderAvatar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAvatar>(33);
        builder.AddComponentParameter(34, "Size", Size.Large);
        builder.AddAttribute(35, "ChildContent", (RenderFragment)(avatar =>
        {
            avatar.OpenComponent<MudImage>(36);
            avatar.AddComponentParameter(37, "Class", "contact-info__avatar");
            // ImageUrl goes to the image unchanged.
            avatar.AddComponentParameter(38, "Src", SelectedItem.ImageUrl);
            avatar.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderPhoneItems(RenderTreeBuilder builder)
    {
        // One card is produced per entry, in PhoneItems' enumeration order. An empty list renders
        // no cards, leaving the name as the last visible row. The same sequence numbers repeat for
        // every iteration, so cards are matched by position between renders.
        foreach (var item in SelectedItem.PhoneItems)
        {
            builder.OpenComponent<MudItem>(57);
            builder.AddComponentParameter(58, "xs", 12);
            builder.AddComponentParameter(59, "Class", "d-flex flex-grow-1");
            builder.AddAttribute(60, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudPaper>(61);
                cell.AddComponentParameter(62, "Class", "rounded-12 pa-2 flex-grow-1 ml-2 mr-2");
                cell.AddComponentParameter(63, "Outlined", true);
                cell.AddComponentParameter(64, "Elevation", 0);
                cell.AddAttribute(65, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudLink>(66);
                    paper.AddComponentParameter(67, "Underline", Underline.None);
                    // Each foreach iteration has its own item variable, so every card's lambda
                    // closes the dialog with its own number. For three numbers, clicking the
                    // second returns the second.
                    paper.AddComponentParameter(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() => OnPhoneItemClicked(item))));
                    paper.AddAttribute(69, "ChildContent", (RenderFragment)(link => RenderPhoneItem(link, item)));
                    paper.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The method is static because it needs only its item argument and the constant icon. It
    /// renders the inside of one clickable card.
    /// </summary>
    private static void RenderPhoneItem(RenderTreeBuilder builder, PhoneNumberItem item)
    {
        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "d-flex align-center flex-grow-1 gap-4");

        builder.OpenComponent<MudGrid>(72);
        builder.AddComponentParameter(73, "Spacing", 1);
        builder.AddComponentParameter(74, "Class", "flex-grow-1");
        builder.AddAttribute(75, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(76);
            grid.AddComponentParameter(77, "xs", 12);
            grid.AddComponentParameter(78, "Class", "d-flex align-center");
            grid.AddAttribute(79, "ChildContent", (RenderFragment)(typeItem =>
            {
                typeItem.OpenComponent<MudText>(80);
                typeItem.AddComponentParameter(81, "Class", "color-neutral--800 typo__400--14");
                // Type is shown as given, as a small neutral label above the number.
                typeItem.AddAttribute(82, "ChildContent", (RenderFragment)(text => text.AddContent(83, item.Type)));
                typeItem.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(85);
            grid.AddComponentParameter(86, "xs", 12);
            grid.AddComponentParameter(87, "Class", "d-flex align-center");
            grid.AddAttribute(88, "ChildContent", (RenderFragment)(numberItem =>
            {
                numberItem.OpenComponent<MudText>(89);
                numberItem.AddComponentParameter(90, "Class", "color-primary--600 typo__400--16");
                // The number goes through PhoneUtil.ToPhoneNumberFormat for display only. The
                // unformatted PhoneNumberItem is what the dialog returns.
                numberItem.AddAttribute(91, "ChildContent", (RenderFragment)(text => text.AddContent(92, PhoneUtil.ToPhoneNumberFormat(item.Number))));
                numberItem.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();

        // The chevron is only a visual cue. Clicks on it reach the enclosing MudLink, whose
        // handler closes the dialog.
        builder.OpenComponent<MudIcon>(94);
        builder.AddComponentParameter(95, "Size", Size.Small);
        builder.AddComponentParameter(96, "Icon", ChevronRightIcon);
        builder.AddComponentParameter(97, "Color", Color.Primary);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
