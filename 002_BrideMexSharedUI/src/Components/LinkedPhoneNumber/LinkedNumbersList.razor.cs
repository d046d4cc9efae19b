/*
 * Renders a drag-to-reorder list of linked phone numbers with MudBlazor and turns drags, delete
 * clicks and button clicks into callbacks to the parent component. The parent supplies the list
 * through AuthorizedNumbers, and each assignment refreshes the drop container. A drop runs
 * ItemUpdated, then UpdateListOrderAsync, then UpdateList, which builds a renumbered copy of the
 * list, asks for confirmation when the first entry changes, and passes the copy to
 * UpdatePhoneNumberListAction. A delete shows a confirmation dialog, calls
 * DeletePhoneNumberAction, then shows a toast and refreshes. The markup is built by hand in
 * BuildRenderTree, BuildNumbersContent and BuildNumberItem, and BuildNumbersContent captures the
 * container reference that RefreshContainer uses.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.SharedUI.Components.Dialogs;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.LinkedPhoneNumber;

public class LinkedNumbersList : ComponentBase
{
    /// <summary>
    /// SVG markup for the dialog avatar when the primary number changes; BuildNumberItem also uses
    /// it as the marker beside the primary entry.
    /// </summary>
    private const string PrimaryIcon =
        "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M10 19L7.5 13.5L2 11L7.5 8.5L10 3L12.5 8.5L18 11L12.5 13.5L10 19ZM18 21L16.75 18.25L14 17L16.75 15.75L18 13L19.25 15.75L22 17L19.25 18.25L18 21Z\"/>\n    </svg>";

    /// <summary>
    /// SVG markup shown as the avatar of the delete confirmation dialog.
    /// </summary>
    private const string DeleteIcon =
        "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M7.3077 20.5C6.80257 20.5 6.375 20.325 6.025 19.975C5.675 19.625 5.5 19.1974 5.5 18.6923V5.99999H5.25C5.03718 5.99999 4.85898 5.9282 4.7154 5.78462C4.5718 5.64103 4.5 5.46283 4.5 5.25002C4.5 5.0372 4.5718 4.859 4.7154 4.71542C4.85898 4.57182 5.03718 4.50002 5.25 4.50002H8.99997C8.99997 4.24875 9.08779 4.0385 9.26342 3.86927C9.43907 3.70003 9.65254 3.61542 9.90382 3.61542H14.0961C14.3474 3.61542 14.5609 3.70003 14.7365 3.86927C14.9122 4.0385 15 4.24875 15 4.50002H18.75C18.9628 4.50002 19.141 4.57182 19.2845 4.71542C19.4281 4.859 19.5 5.0372 19.5 5.25002C19.5 5.46283 19.4281 5.64103 19.2845 5.78462C19.141 5.9282 18.9628 5.99999 18.75 5.99999H18.5V18.6923C18.5 19.1974 18.325 19.625 17.975 19.975C17.625 20.325 17.1974 20.5 16.6922 20.5H7.3077ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H16.6922C16.782 19 16.8557 18.9711 16.9134 18.9134C16.9711 18.8557 17 18.782 17 18.6923V5.99999H6.99997ZM9.40385 16.25C9.40385 16.4628 9.47564 16.641 9.61922 16.7846C9.76281 16.9282 9.94101 17 10.1538 17C10.3666 17 10.5448 16.9282 10.6884 16.7846C10.832 16.641 10.9038 16.4628 10.9038 16.25V8.74997C10.9038 8.53715 10.832 8.35895 10.6884 8.21537C10.5448 8.07178 10.3666 7.99999 10.1538 7.99999C9.94101 7.99999 9.76281 8.07178 9.61922 8.21537C9.47564 8.35895 9.40385 8.53715 9.40385 8.74997V16.25ZM13.0961 16.25C13.0961 16.4628 13.1679 16.641 13.3115 16.7846C13.4551 16.9282 13.6333 17 13.8461 17C14.0589 17 14.2371 16.9282 14.3807 16.7846C14.5243 16.641 14.5961 16.4628 14.5961 16.25V8.74997C14.5961 8.53715 14.5243 8.35895 14.3807 8.21537C14.2371 8.07178 14.0589 7.99999 13.8461 7.99999C13.6333 7.99999 13.4551 8.07178 13.3115 8.21537C13.1679 8.35895 13.0961 8.53715 13.0961 8.74997V16.25ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H6.99997V5.99999Z\"/>\n    </svg>";

    /// <summary>
    /// The remaining icon constants hold inner SVG path markup for MudIcon and MudIconButton, not
    /// whole svg elements.
    /// </summary>
    private const string BackArrowIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    private const string DragIndicatorIcon =
        "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M11 18c0 1.1-.9 2-2 2s-2-.9-2-2 .9-2 2-2 2 .9 2 2zm-2-8c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0-6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm6 4c1.1 0 2-.9 2-2s-.9-2-2-2-2 .9-2 2 .9 2 2 2zm0 2c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm0 6c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2z\"/>";

    private const string TrashIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

    /// <summary>
    /// Called after the user confirms a delete. A true result means the delete succeeded and
    /// triggers the success toast and refresh. DeleteNumberAsync invokes it with a null-forgiving
    /// operator, so the parent must set it.
    /// </summary>
    [Parameter]
    public Func<LinkedPhoneNumberModel, Task<bool>>? DeletePhoneNumberAction { get; set; }

    /// <summary>
    /// Receives the fully renumbered list after a reorder. Index 0 of that list is the primary
    /// number.
    /// </summary>
    [Parameter]
    public EventCallback<List<LinkedPhoneNumberModel>> UpdatePhoneNumberListAction { get; set; }

    /// <summary>
    /// Carries the screen mode the parent should switch to. NumberList is sent by
    /// OnBackButtonClicked and AddNumber by the add-number button.
    /// </summary>
    [Parameter]
    public EventCallback<LinkedPhoneNumberMode> BackAction { get; set; }

    [Parameter]
    public Func<bool>? OtpVerificationAction { get; set; }

    /// <summary>
    /// The list in display order. Index 0 is read as the current primary number, and each item's
    /// Order is used as its position when it is dragged.
    /// </summary>
    [Parameter]
    public List<LinkedPhoneNumberModel> AuthorizedNumbers
    {
        get => _authorizedNumbers;
        set
        {
            _authorizedNumbers = value;
            // Blazor assigns parameters before the first render, so Container may still be null
            // here. RefreshContainer guards that case.
            RefreshContainer();
        }
    }

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private ToastUtil ToastUtil { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    private List<LinkedPhoneNumberModel> _authorizedNumbers = [];
    /// <summary>
    /// Set by the reference capture in BuildNumbersContent once the drop container renders.
    /// RefreshContainer uses it to make the container re-read its items.
    /// </summary>
    private MudDropContainer<LinkedPhoneNumberModel> Container { get; set; } = null!;

    /// <summary>
    /// Handler for the container's ItemDropped event.
    /// </summary>
    protected async Task ItemUpdated(MudItemDropInfo<LinkedPhoneNumberModel> dropItem)
    {
        // Copies the drop zone's identifier onto the item. ItemsSelector shows an item only when
        // its Selector equals the zone identifier, so this keeps the dropped item visible in the
        // zone.
        dropItem.Item.Selector = dropItem.DropzoneIdentifier;
        await UpdateListOrderAsync(dropItem);
    }

    /// <summary>
    /// Turns a drop into a new list order. The item's stored Order is its old position and
    /// IndexInZone is its new one. If the first entry would change, the user must confirm before
    /// the parent is told. If the user cancels, the container is refreshed from the unchanged
    /// _authorizedNumbers, so the dragged item returns to its old place.
    /// </summary>
    protected async Task UpdateListOrderAsync(MudItemDropInfo<LinkedPhoneNumberModel> dropItem)
    {
        var currentIndex = dropItem.Item.Order;
        // The dropped item comes from this list, so index 0 exists whenever a drop happens.
        var currentPrimaryNumber = _authorizedNumbers[0].Number;

        var updatedList = UpdateList(currentIndex, dropItem.IndexInZone);

        // Example: [A,B,C] with C dragged to index 0 gives [C,A,B]. A differs from C, so the
        // update dialog is shown with C's number.
        var newPrimaryNumber = updatedList[0].Number;
        if (currentPrimaryNumber != newPrimaryNumber)
        {
            var isDialogAccepted = await ShowUpdateMessageDialog(updatedList[0]);
            if (!isDialogAccepted)
            {
                // Re-renders from the list that has not been replaced, so the drag is undone on
                // screen and the parent gets no callback.
                RefreshContainer();
                return;
            }
        }

        // This is reached when the primary number is unchanged or the user accepted the change.
        // The parent decides whether to push the new list back through AuthorizedNumbers.
        await UpdatePhoneNumberListAction.InvokeAsync(updatedList);
    }

    /// <summary>
    /// Runs from a row's delete button. Nothing happens unless the user confirms the dialog, and
    /// the list itself is not edited here. After a successful delete, only a toast is shown and the
    /// container is refreshed, so the removed row disappears only once the parent supplies a new
    /// AuthorizedNumbers.
    /// </summary>
    protected async Task DeleteNumberAsync(LinkedPhoneNumberModel model)
    {
        var isDialogAccepted = await ShowDeleteMessageDialog(model);
        if (!isDialogAccepted)
        {
            return;
        }

        var wasDeletedSuccessfully = await DeletePhoneNumberAction!.Invoke(model);

        if (wasDeletedSuccessfully)
        {
            ToastUtil.ShowSingleLineSuccess(
                LinkedPhoneNumberResource.DeleteSuccessMessage,
                0);
            RefreshContainer();
        }
    }

    protected void OnBackButtonClicked()
        => BackAction.InvokeAsync(LinkedPhoneNumberMode.NumberList);

    private string FormatPhoneNumber(string phoneNumber)
        => PhoneUtil.ToPhoneNumberFormat(phoneNumber);

    /// <summary>
    /// Shows AlertDialog asking the user to confirm the new primary number and returns true when
    /// the dialog closes without being canceled. DialogParameters keys are matched by name to
    /// AlertDialog's parameters, so they must match its parameter names exactly.
    /// </summary>
    private async Task<bool> ShowUpdateMessageDialog(LinkedPhoneNumberModel model)
    {
        var parameters = new DialogParameters
        {
            { "DialogClass", "linked-phones-dialog" },
            { "AvatarClass", "linked-phones__dialog-update-avatar" },
            { "IconDialog", PrimaryIcon },
            { "IconColor", Color.Primary },
            { "Title", string.Format(LinkedPhoneNumberResource.UpdateDialogTitle, FormatPhoneNumber(model.Number)) },
            { "TitleColor", Color.Default },
            { "Message", LinkedPhoneNumberResource.UpdateDialogSubtitle },
            { "OkText", LinkedPhoneNumberResource.Submit },
            { "ShowCancel", true },
            { "CancelTitle", LinkedPhoneNumberResource.Cancel },
        };
        // Escape may close the dialog, and NoHeader hides MudBlazor's own title bar, which is why
        // the title text goes through the Title parameter instead.
        var options = new DialogOptions { CloseOnEscapeKey = true, NoHeader = true };
        var dialog = await DialogService.ShowAsync<AlertDialog>(string.Empty, parameters, options);
        var result = await dialog.Result;

        // Any close not marked canceled counts as acceptance.
        return !result.Canceled;
    }

    /// <summary>
    /// Same dialog flow as ShowUpdateMessageDialog, but in delete styling. The title is empty and
    /// the formatted number goes into the message text.
    /// </summary>
    private async Task<bool> ShowDeleteMessageDialog(LinkedPhoneNumberModel model)
    {
        var parameters = new DialogParameters
        {
            { "DialogClass", "linked-phones-dialog" },
            { "AvatarClass", "linked-phones__dialog-delete-avatar" },
            { "IconDialog", DeleteIcon },
            { "IconColor", Color.Error },
            { "Title", string.Empty },
            { "TitleColor", Color.Default },
            { "Message", string.Format(LinkedPhoneNumberResource.DeleteMessageDialogDescription, FormatPhoneNumber(model.Number)) },
            { "OkText", LinkedPhoneNumberResource.Delete },
            { "ShowCancel", true },
            { "CancelTitle", LinkedPhoneNumberResource.Cancel },
        };
        var options = new DialogOptions { CloseOnEscapeKey = true, NoHeader = true };
        var dialog = await DialogService.ShowAsync<AlertDialog>(string.Empty, parameters, options);
        var result = await dialog.Result;

        return !result.Canceled;
    }

    /// <summary>
    /// Builds the reordered list from two positions. If either index falls outside the list, the
    /// existing list instance is returned unchanged, so the primary number stays the same and the
    /// caller passes the same list on. Otherwise each item is passed through Clone, the moved item
    /// is removed and reinserted, and Order and IsPrimary are rewritten on the cloned items.
    /// </summary>
    private List<LinkedPhoneNumberModel> UpdateList(int currentIndex, int newIndex)
    {
        if (currentIndex < 0 || currentIndex >= _authorizedNumbers.Count)
        {
            return _authorizedNumbers;
        }

        if (newIndex < 0 || newIndex >= _authorizedNumbers.Count)
        {
            return _authorizedNumbers;
        }

        var list = _authorizedNumbers.Select(x => (LinkedPhoneNumberModel)x.Clone()).ToList();

        var itemToMove = list[currentIndex];
        // Removing before inserting means newIndex counts positions in the shortened list.
        // Example: in [A,B,C,D], moving index 1 to index 3 gives [A,C,B] after the removal and
        // [A,C,D,B] after the insert.
        list.RemoveAt(currentIndex);
        list.Insert(newIndex, itemToMove);

        // Renumbers every item from zero and marks only index 0 as primary, so Order matches the
        // position again for the next drag.
        for (var index = 0; index < list.Count; index++)
        {
            list[index].Order = index;
            list[index].IsPrimary = index == 0;
        }

        return list;
    }

    /// <summary>
    /// Makes the drop container rebuild its item layout and schedules a render of this component.
    /// Before the first render Container is null, and only StateHasChanged takes effect.
    /// </summary>
    private void RefreshContainer()
    {
        Container?.Refresh();
        StateHasChanged();
    }

    /// <summary>
    /// Builds the outer layout: a header row with a back arrow and title, then a flat paper card
    /// whose inner grid cell is filled by BuildNumbersContent. The sequence numbers are fixed
    /// constants that Blazor uses to diff renders, so each one must stay unique and unchanged
    /// between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Spacing", 0);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(3);
            grid.AddComponentParameter(4, "xs", 12);
            grid.AddComponentParameter(5, "Class", "d-flex align-center justify-start pa-0 mb-4");
            grid.AddAttribute(6, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudIcon>(7);
                header.AddComponentParameter(8, "Class", "d-flex d-lg-none mx-2 color-neutral--600 cursor-pointer");
                // The arrow is shown below the lg breakpoint and navigates to the "calls" route.
                // It does not use BackAction.
                header.AddComponentParameter(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("calls")));
                header.AddComponentParameter(10, "Icon", BackArrowIcon);
                header.CloseComponent();

                header.OpenComponent<MudText>(12);
                header.AddComponentParameter(13, "Class", "linked-phones__title typo__500--20 color-neutral--600");
                header.AddAttribute(14, "ChildContent", (RenderFragment)(title =>
                    title.AddContent(15, LinkedPhoneNumberResource.Title)));
                header.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(17);
            grid.AddComponentParameter(18, "xs", 12);
            grid.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudPaper>(20);
                content.AddComponentParameter(21, "Class", "mt-4 pa-4 rounded-12");
                content.AddComponentParameter(22, "Elevation", 0);
                content.AddAttribute(23, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudGrid>(24);
                    paper.AddComponentParameter(25, "Class", "d-flex align-stretch pa-2");
                    paper.AddAttribute(26, "ChildContent", (RenderFragment)(innerGrid =>
                    {
                        innerGrid.OpenComponent<MudItem>(27);
                        innerGrid.AddComponentParameter(28, "xs", 12);
                        innerGrid.AddAttribute(29, "ChildContent", (RenderFragment)BuildNumbersContent);
                        innerGrid.CloseComponent();
                    }));
                    paper.CloseComponent();
                }));
                content.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the description, the drop container with one reorderable zone holding all numbers,
    /// and the add-number button. The container gets the current _authorizedNumbers on every
    /// render, which is why RefreshContainer is enough to reflect a new list.
    /// </summary>
    private void BuildNumbersContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(30);
        builder.AddComponentParameter(31, "Class", "linked-phones__description typo__400--14 color-neutral--600");
        builder.AddComponentParameter(32, "Align", Align.Left);
        builder.AddAttribute(33, "ChildContent", (RenderFragment)(description =>
            description.AddContent(34, LinkedPhoneNumberResource.Description)));
        builder.CloseComponent();

        builder.OpenComponent<MudDropContainer<LinkedPhoneNumberModel>>(36);
        builder.AddComponentParameter(37, "Items", (IEnumerable<LinkedPhoneNumberModel>)_authorizedNumbers);
        // Decides which zone shows an item. There is one zone with identifier "", so an item is
        // listed only when its Selector is "".
        builder.AddComponentParameter(38, "ItemsSelector", new Func<LinkedPhoneNumberModel, string, bool>((item, dropzone) => item.Selector == dropzone));
        // Raised after a drag ends, with the item, the target zone and the index in that zone,
        // which UpdateListOrderAsync uses.
        builder.AddComponentParameter(39, "ItemDropped", EventCallback.Factory.Create<MudItemDropInfo<LinkedPhoneNumberModel>>(this, ItemUpdated));
        builder.AddComponentParameter(40, "Class", "d-flex flex-wrap flex-grow-1 mx-n4");
        builder.AddAttribute(41, "ChildContent", (RenderFragment)(container =>
        {
            container.OpenComponent<MudList<LinkedPhoneNumberModel>>(42);
            container.AddComponentParameter(43, "Class", "mud-width-full mud-height-full");
            container.AddAttribute(44, "ChildContent", (RenderFragment)(list =>
            {
                list.OpenComponent<MudDropZone<LinkedPhoneNumberModel>>(45);
                // The empty identifier is the value ItemsSelector compares against and that
                // ItemUpdated writes back onto dropped items.
                list.AddComponentParameter(46, "Identifier", "");
                list.AddComponentParameter(47, "Class", "flex-grow-1");
                // Lets items move within this single zone, which is the only way the order
                // changes.
                list.AddComponentParameter(48, "AllowReorder", true);
                list.CloseComponent();
            }));
            container.CloseComponent();
        }));
        // The drop container renders each item through this fragment. The outer lambda receives
        // the item and the inner one the builder, and the two are passed to BuildNumberItem in
        // builder-then-item order.
        builder.AddAttribute(49, "ItemRenderer", (RenderFragment<LinkedPhoneNumberModel>)(context => item => BuildNumberItem(item, context)));
        // Stores the rendered container so RefreshContainer can call Refresh on it.
        builder.AddComponentReferenceCapture(107, value => Container = (MudDropContainer<LinkedPhoneNumberModel>)value);
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(109);
        builder.AddComponentParameter(110, "Variant", Variant.Outlined);
        builder.AddComponentParameter(111, "Class", "border-dashed mt-2 type__white--background rounded-12 pa-4 add-new-phone__button");
        builder.AddComponentParameter(112, "FullWidth", true);
        // The add-number button asks the parent for its add-number screen.
        builder.AddComponentParameter(113, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BackAction.InvokeAsync(LinkedPhoneNumberMode.AddNumber)));
        builder.AddAttribute(114, "ChildContent", (RenderFragment)(button =>
        {
            button.OpenComponent<MudText>(115);
            button.AddComponentParameter(116, "Class", "color-primary--600 typo__700--16");
            button.AddAttribute(117, "ChildContent", (RenderFragment)(text =>
                text.AddContent(118, LinkedPhoneNumberResource.AddPhoneNumberButton)));
            button.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one row: a drag handle, the item's Order followed by two spaces, and the formatted
    /// number. The primary row adds a label above the number and ends with the primary icon. Every
    /// other row ends with a delete button, so the primary number cannot be deleted from this list.
    /// </summary>
    private void BuildNumberItem(RenderTreeBuilder builder, LinkedPhoneNumberModel context)
    {
        builder.OpenComponent<MudListItem<LinkedPhoneNumberModel>>(50);
        builder.AddComponentParameter(51, "Dense", (bool?)true);
        builder.AddComponentParameter(52, "Value", context);
        builder.AddAttribute(53, "ChildContent", (RenderFragment)(listItem =>
        {
            listItem.OpenComponent<MudPaper>(54);
            listItem.AddComponentParameter(55, "Elevation", 0);
            listItem.AddComponentParameter(56, "Outlined", true);
            listItem.AddComponentParameter(57, "Class", "rounded-12 pt-2 pb-2 d-flex align-center color-neutral--500 linked-phones__paper");
            listItem.AddAttribute(58, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudIcon>(59);
                paper.AddComponentParameter(60, "Icon", DragIndicatorIcon);
                paper.AddComponentParameter(61, "Size", Size.Medium);
                paper.AddComponentParameter(62, "Class", "ml-1 color-neutral--300");
                paper.CloseComponent();

                paper.OpenComponent<MudText>(64);
                paper.AddComponentParameter(65, "Class", "typo__400--20 color-neutral--300 mr-3 linked-numbers__order");
                paper.AddAttribute(66, "ChildContent", (RenderFragment)(order =>
                    order.AddContent(67, $"{context.Order}  ")));
                paper.CloseComponent();

                paper.OpenComponent<MudGrid>(69);
                paper.AddComponentParameter(70, "Spacing", 1);
                paper.AddComponentParameter(71, "Class", "linked-numbers__item pt-1 pb-1");
                paper.AddAttribute(72, "ChildContent", (RenderFragment)(grid =>
                {
                    // The primary layout uses two grid items, a label and the number. The
                    // non-primary layout below uses a single item with vertical margin in their
                    // place.
                    if (context.IsPrimary)
                    {
                        grid.OpenComponent<MudItem>(73);
                        grid.AddComponentParameter(74, "xs", 12);
                        grid.AddAttribute(75, "ChildContent", (RenderFragment)(primaryItem =>
                        {
                            primaryItem.OpenComponent<MudText>(76);
                            primaryItem.AddComponentParameter(77, "Class", "typo__400--12 color-neutral--400");
                            primaryItem.AddAttribute(78, "ChildContent", (RenderFragment)(text =>
                                text.AddContent(79, LinkedPhoneNumberResource.IsPrimary)));
                            primaryItem.CloseComponent();
                        }));
                        grid.CloseComponent();

                        grid.OpenComponent<MudItem>(81);
                        grid.AddComponentParameter(82, "xs", 12);
                        grid.AddAttribute(83, "ChildContent", (RenderFragment)(numberItem =>
                        {
                            numberItem.OpenComponent<MudText>(84);
                            numberItem.AddComponentParameter(85, "Class", "typo__500--18 color-neutral--900 linked-numbers__caller-id");
                            numberItem.AddAttribute(86, "ChildContent", (RenderFragment)(text =>
                                text.AddContent(87, FormatPhoneNumber(context.Number))));
                            numberItem.CloseComponent();
                        }));
                        grid.CloseComponent();
                        // Returning here leaves this fragment, so the non-primary layout below is
                        // skipped.
                        return;
                    }

                    grid.OpenComponent<MudItem>(88);
                    grid.AddComponentParameter(89, "xs", 12);
                    grid.AddComponentParameter(90, "Class", "mt-3 mb-3");
                    grid.AddAttribute(91, "ChildContent", (RenderFragment)(numberItem =>
                    {
                        numberItem.OpenComponent<MudText>(92);
                        numberItem.AddComponentParameter(93, "Class", "typo__500--18 color-neutral--900 linked-numbers__caller-id");
                        numberItem.AddAttribute(94, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(95, FormatPhoneNumber(context.Number))));
                        numberItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();

                // The primary row shows an icon instead of a delete button, and the return skips
                // the delete button.
                if (context.IsPrimary)
                {
                    paper.OpenComponent<MudIcon>(96);
                    paper.AddComponentParameter(97, "Icon", PrimaryIcon);
                    paper.AddComponentParameter(98, "Size", Size.Small);
                    paper.AddComponentParameter(99, "Color", Color.Primary);
                    paper.AddComponentParameter(100, "Class", "mr-2 linked-phones__primary");
                    paper.CloseComponent();
                    return;
                }

                paper.OpenComponent<MudIconButton>(101);
                paper.AddComponentParameter(102, "Icon", TrashIcon);
                paper.AddComponentParameter(103, "Size", Size.Small);
                paper.AddComponentParameter(104, "Class", "mr-2 linked-phones__button--delete");
                paper.AddComponentParameter(105, "Color", Color.Error);
                // Each button captures its own row's model, so the dialog and
                // DeletePhoneNumberAction receive that row's number.
                paper.AddComponentParameter(106, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteNumberAsync(context)));
                paper.CloseComponent();
            }));
            listItem.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
