/*
 * Renders a table-filter button for an enum type. The button opens a popover with one checkbox per
 * enum value, an Is/IsNot condition, and Clear, Cancel and OK actions. Ticks go into a private
 * working list, and only Ok turns that list into SelectedValues, taking its complement among all
 * values when the condition is IsNot, then raising SelectedValuesChanged and calling ReloadTable.
 * Cancel, a click on the overlay, or a changed incoming SelectedValues rebuilds the working list
 * from SelectedValues by the inverse rule. An empty list means no filter in both directions, so it
 * is never complemented.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using System.Collections.Generic;
using System;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common.TableFilters;

/// <summary>
/// Generic over any enum type: the choice list is every value of TEnum, so the parent supplies only
/// the selected subset.
/// </summary>
public class EnumTableFilter<TEnum> : ComponentBase where TEnum : Enum
{
    private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

    private const string ArrowUpIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M6.8731 14.5115C6.72822 14.3666 6.65578 14.191 6.65578 13.9846C6.65578 13.7782 6.72822 13.6025 6.8731 13.4577L11.3673 8.96345C11.4609 8.86987 11.5596 8.80384 11.6635 8.76538C11.7673 8.72693 11.8795 8.7077 12 8.7077C12.1205 8.7077 12.2327 8.72693 12.3365 8.76538C12.4404 8.80384 12.5391 8.86987 12.6327 8.96345L17.1519 13.4827C17.2904 13.6211 17.3596 13.7885 17.3596 13.9846C17.3596 14.1808 17.282 14.3564 17.1269 14.5115C16.982 14.6564 16.8064 14.7288 16.6 14.7288C16.3936 14.7288 16.218 14.6564 16.0731 14.5115L12 10.4384L7.9019 14.5365C7.76345 14.675 7.59615 14.7442 7.4 14.7442C7.20385 14.7442 7.02822 14.6666 6.8731 14.5115Z\" />\n    </svg>";

    private const string ArrowDownIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12 14.6615C11.8859 14.6615 11.7753 14.6423 11.6683 14.6038C11.5612 14.5654 11.4609 14.4993 11.3673 14.4058L6.8577 9.89616C6.71283 9.75129 6.64296 9.57822 6.6481 9.37693C6.65321 9.17565 6.72821 9.00257 6.8731 8.85771C7.01796 8.71284 7.1936 8.64041 7.4 8.64041C7.6064 8.64041 7.78203 8.71284 7.9269 8.85771L12 12.9308L16.0885 8.84233C16.2333 8.69747 16.4064 8.62759 16.6077 8.63271C16.809 8.63784 16.982 8.71284 17.1269 8.85771C17.2718 9.00257 17.3442 9.17822 17.3442 9.38463C17.3442 9.59103 17.2718 9.76667 17.1269 9.91153L12.6327 14.4058C12.5391 14.4993 12.4404 14.5654 12.3365 14.6038C12.2327 14.6423 12.1205 14.6615 12 14.6615Z\" />\n    </svg>";

    /// <summary>
    /// Shown on the button, with a trailing colon when something is selected, and again as the
    /// popover heading.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Confirmed selection, always stored as the set of values to keep, so in IsNot mode it holds
    /// the values that were not ticked. Ok replaces it with a new list instead of editing the list
    /// passed in.
    /// </summary>
    [Parameter]
    public List<TEnum> SelectedValues { get; set; } = new();

    /// <summary>
    /// When false, a new tick clears the working list first, so at most one value stays ticked, and
    /// the Is/IsNot menu is hidden.
    /// </summary>
    [Parameter]
    public bool MultipleSelect { get; set; } = true;

    /// <summary>
    /// The enum filter has no text row; callers may say so.
    /// </summary>
    [Parameter]
    public bool HasTextRow { get; set; }

    /// <summary>
    /// Appended after the button's own state class.
    /// </summary>
    [Parameter]
    public string Class { get; set; } = string.Empty;

    [Parameter]
    public string Icon { get; set; } = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M10.1327 21.3134C9.50451 21.18 8.90514 21.0002 8.33463 20.774C7.76411 20.5477 7.21732 20.2582 6.69425 19.9057C6.4981 19.7775 6.39073 19.6034 6.37213 19.3836C6.35354 19.1637 6.43207 18.966 6.6077 18.7903C6.7359 18.6621 6.89552 18.5887 7.08655 18.5701C7.27757 18.5515 7.45256 18.5929 7.61153 18.6942C8.01666 18.966 8.44872 19.1955 8.9077 19.3827C9.36667 19.5698 9.84616 19.7166 10.3462 19.823C10.5218 19.8705 10.6696 19.966 10.7894 20.1096C10.9093 20.2532 10.9692 20.4128 10.9692 20.5884C10.9692 20.8384 10.8856 21.0352 10.7183 21.1788C10.551 21.3224 10.3558 21.3672 10.1327 21.3134ZM5.16348 17.3557C4.98784 17.5314 4.79265 17.6083 4.5779 17.5865C4.36317 17.5647 4.1917 17.4608 4.0635 17.275C3.70452 16.7532 3.40612 16.207 3.1683 15.6365C2.93048 15.066 2.75132 14.4711 2.6308 13.8519C2.57312 13.6288 2.61447 13.431 2.75485 13.2586C2.89522 13.0862 3.0904 13 3.3404 13C3.51603 13 3.67981 13.0625 3.83173 13.1875C3.98366 13.3125 4.08334 13.4628 4.13078 13.6384C4.23718 14.1423 4.38494 14.6211 4.57405 15.075C4.76315 15.5288 4.99168 15.9615 5.25963 16.3731C5.36091 16.5282 5.40225 16.6987 5.38365 16.8846C5.36507 17.0705 5.29168 17.2275 5.16348 17.3557ZM3.3654 11C3.1154 11 2.91605 10.9137 2.76735 10.7413C2.61863 10.5689 2.56799 10.3711 2.61543 10.1481C2.74876 9.50062 2.92888 8.90254 3.1558 8.3538C3.38274 7.80509 3.68209 7.26022 4.05388 6.7192C4.18209 6.5333 4.35517 6.43042 4.5731 6.41055C4.79105 6.39067 4.98784 6.46855 5.16348 6.6442C5.29168 6.7724 5.36347 6.92945 5.37885 7.11533C5.39424 7.30123 5.35128 7.47174 5.25 7.62685C4.98847 8.02815 4.76154 8.45669 4.56923 8.91245C4.37693 9.36822 4.23078 9.85124 4.13078 10.3615C4.08334 10.5371 3.98783 10.6875 3.84423 10.8125C3.70064 10.9375 3.54103 11 3.3654 11ZM13.7904 21.3076C13.5673 21.355 13.3747 21.3111 13.2125 21.1759C13.0503 21.0406 12.9692 20.8531 12.9692 20.6134C12.9692 20.4378 13.0292 20.274 13.149 20.1221C13.2689 19.9701 13.4167 19.8705 13.5923 19.823C15.4269 19.3948 16.9401 18.4586 18.1317 17.0144C19.3234 15.5701 19.9192 13.8987 19.9192 12C19.9192 10.0948 19.3234 8.41085 18.1317 6.94803C16.9401 5.48521 15.4269 4.55636 13.5923 4.16148C13.4167 4.11405 13.2689 4.01694 13.149 3.87015C13.0292 3.72335 12.9692 3.56214 12.9692 3.3865C12.9692 3.14677 13.0529 2.95671 13.2202 2.81633C13.3875 2.67595 13.5827 2.62947 13.8058 2.6769C16.0122 3.1192 17.8327 4.21023 19.2673 5.94998C20.7019 7.68971 21.4192 9.70637 21.4192 12C21.4192 14.2769 20.6993 16.2801 19.2596 18.0096C17.8198 19.739 15.9968 20.8384 13.7904 21.3076ZM7.54615 5.34035C7.38077 5.44164 7.20769 5.47881 7.02693 5.45188C6.84616 5.42496 6.69489 5.3474 6.5731 5.2192C6.40387 5.04355 6.33015 4.8442 6.35195 4.62113C6.37374 4.39806 6.4827 4.22243 6.67885 4.09423C7.21475 3.74166 7.76892 3.44903 8.34135 3.21633C8.9138 2.98365 9.50451 2.80384 10.1135 2.6769C10.3366 2.62947 10.5318 2.67595 10.6991 2.81633C10.8664 2.95671 10.95 3.14677 10.95 3.3865C10.95 3.56214 10.8875 3.72335 10.7625 3.87015C10.6375 4.01694 10.4872 4.11405 10.3116 4.16148C9.83079 4.26148 9.35995 4.4118 8.89905 4.61245C8.43814 4.8131 7.98717 5.05574 7.54615 5.34035Z\" />\n    </svg>";

    /// <summary>
    /// Raised by Ok with the new list; together with SelectedValues this follows the Blazor pattern
    /// that allows two-way binding.
    /// </summary>
    [Parameter]
    public EventCallback<List<TEnum>> SelectedValuesChanged { get; set; }

    /// <summary>
    /// Called on every Ok, including the one that Clear triggers. It has no usable default, so it
    /// must be set before the user confirms.
    /// </summary>
    [Parameter]
    public Action ReloadTable { get; set; } = null!;

    /// <summary>
    /// True means Is and false means IsNot. Only the condition menu items change it. It is read
    /// when converting between the working list and SelectedValues.
    /// </summary>
    private bool _condition = true;

    /// <summary>
    /// Every value of TEnum, in the order Enum.GetValues returns them. It drives the checkboxes and
    /// is the full set that the IsNot complement is taken from.
    /// </summary>
    private List<TEnum> _availableValues = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToList();
    /// <summary>
    /// Ticked values as shown in the popover. In IsNot mode these are the excluded values, not the
    /// stored ones.
    /// </summary>
    private List<TEnum> _tempSelectedValues = new();

    /// <summary>
    /// Copy of SelectedValues at the last sync. It stays null until the first parameter set, which
    /// forces the first sync.
    /// </summary>
    private List<TEnum>? _syncedValues;

    protected override void OnParametersSet()
    {
        // Rebuilds the working list only when the incoming list differs from the last synced copy,
        // so a parent re-render with the same values keeps ticks the user has not confirmed yet.
        // SequenceEqual is order-sensitive, so the same values in another order also count as a
        // change.
        if (_syncedValues == null || !SelectedValues.SequenceEqual(_syncedValues))
        {
            // A copy, so changes the parent later makes in place to its own list still show up as
            // a difference on the next comparison.
            _syncedValues = SelectedValues.ToList();
            RestoreWorkingList();
        }
    }

    private void RestoreWorkingList()
    {
        // Inverse of Ok. In IsNot mode the stored list holds the kept values, so the ticks are its
        // complement. With values A, B, C, D, a stored [B, C, D] gives ticks [A]. An empty stored
        // list stays empty instead of becoming all values.
        _tempSelectedValues = _condition || SelectedValues.Count == 0
            ? SelectedValues.ToList()
            : _availableValues.Where(v => !SelectedValues.Contains(v)).ToList();
    }

    private bool _isFilterOpen = false;

    /// <summary>
    /// Used by both the main button and the arrow icon. Closing this way keeps the working list as
    /// it is, unlike Cancel.
    /// </summary>
    private void ToggleFilter()
    {
        _isFilterOpen = !_isFilterOpen;
    }
    private void Clear()
    {
        // Empties the working list and confirms at once. Because Ok keeps an empty list empty in
        // either mode, this removes the filter rather than selecting everything under IsNot.
        _tempSelectedValues.Clear();

        Ok();
    }
    /// <summary>
    /// Called by each checkbox with the value it stands for. Only the working list changes, so
    /// nothing reaches the parent until Ok.
    /// </summary>
    private void OnCheckedChanged(bool? isChecked, Enum value)
    {
        // A null state leaves the working list unchanged.
        if (!isChecked.HasValue) return;

        if (isChecked.Value)
        {
            // Single-select: the new tick replaces any earlier one.
            if (!MultipleSelect)
            {
                _tempSelectedValues.Clear();
            }
            _tempSelectedValues.Add((TEnum)value);
        }
        else
        {
            // List.Remove drops only the first matching entry.
            _tempSelectedValues.Remove((TEnum)value);
        }
    }
    private void Ok()
    {
        // Is mode, or nothing ticked: the ticks become the selection directly. An empty list is
        // kept empty and means no filter.
        if (_condition || _tempSelectedValues.Count == 0)
        {
            SelectedValues = _tempSelectedValues.ToList();
        }
        else
        {
            // IsNot mode stores the complement. With values A, B, C, D and ticks [A],
            // SelectedValues becomes [B, C, D], and the button then lists B, C and D.
            SelectedValues = _availableValues.Where(v => !_tempSelectedValues.Contains(v)).ToList();
        }

        // The returned task is not awaited, so ReloadTable runs as soon as InvokeAsync returns.
        SelectedValuesChanged.InvokeAsync(SelectedValues);

        ReloadTable.Invoke();

        _isFilterOpen = false;
    }
    private void Cancel()
    {
        // Cancel throws away unconfirmed ticks by rebuilding the working list from the stored
        // list. The copy keeps later edits from changing SelectedValues.
        RestoreWorkingList();

        // Closing after the rebuild means the next open shows the stored state.
        _isFilterOpen = false;
    }

    /// <summary>
    /// Layout: a div holding the filter button and its popover, then, only while the popover is
    /// open, an overlay after the div. The literal sequence numbers identify each frame for
    /// Blazor's diffing and stay fixed per position.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex-none");

        builder.OpenComponent<MudButton>(2);
        // Uses the active style whenever a confirmed selection exists, whatever the working list
        // holds.
        builder.AddComponentParameter(3, "Class", (SelectedValues.Count > 0 ? "table-filter__btn--active" : "table-filter__btn") + " " + Class);
        builder.AddComponentParameter(4, "DropShadow", false);
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleFilter));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)RenderFilterButtonContent);
        builder.CloseComponent();

        builder.OpenComponent<MudPopover>(7);
        // Visibility follows _isFilterOpen, which ToggleFilter, Ok and Cancel change.
        builder.AddComponentParameter(8, "Open", _isFilterOpen);
        builder.AddComponentParameter(9, "AnchorOrigin", Origin.BottomLeft);
        builder.AddComponentParameter(10, "TransformOrigin", Origin.TopLeft);
        builder.AddComponentParameter(11, "Elevation", 0);
        builder.AddComponentParameter(12, "Class", "table-filter__popover pa-3");
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)RenderPopoverContent);
        builder.CloseComponent();

        builder.CloseElement();

        if (_isFilterOpen)
        {
            builder.OpenComponent<Overlay>(14);
            // A click outside the popover lands on the overlay and counts as Cancel, which
            // discards unconfirmed ticks.
            builder.AddComponentParameter(15, "OnOverlayClick", EventCallback.Factory.Create(this, Cancel));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Button body, in order: icon, title, a short list of confirmed values, a clear icon when
    /// there is a selection, and an open/close arrow.
    /// </summary>
    private void RenderFilterButtonContent(RenderTreeBuilder builder)
    {
        var hasSelection = SelectedValues.Count > 0;

        builder.OpenComponent<MudIcon>(0);
        builder.AddComponentParameter(1, "Icon", Icon);
        builder.AddComponentParameter(2, "Class", "table-filter__btn--icon mx-1");
        builder.CloseComponent();

        builder.OpenComponent<MudText>(3);
        builder.AddComponentParameter(4, "Class", "mr-1" + (hasSelection ? " typo__700--14" : " typo__400--14"));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, hasSelection ? Title + ": " : Title)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Class", hasSelection ? "typo__400--14 mr-1" : string.Empty);
        // Lists SelectedValues, not the working list, so in IsNot mode it shows the kept values.
        // Descriptions are joined with commas and passed to MakeShortFromBegin with 25.
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, hasSelection
            ? string.Join(",", SelectedValues.Select(t => t.ToDescriptionString())).MakeShortFromBegin(25)
            : string.Empty)));
        builder.CloseComponent();

        // Shown only when a selection exists; it calls Clear, which confirms an empty selection
        // and reloads the table.
        if (hasSelection)
        {
            builder.OpenComponent<MudIconButton>(9);
            builder.AddComponentParameter(10, "Icon", CloseIcon);
            builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
            builder.AddComponentParameter(12, "Class", "table-filter__small-close-clear-icon");
            builder.CloseComponent();
        }

        builder.OpenComponent<MudIconButton>(13);
        // The arrow points up while the popover is open and down while it is closed.
        builder.AddComponentParameter(14, "Icon", _isFilterOpen ? ArrowUpIcon : ArrowDownIcon);
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleFilter));
        builder.AddComponentParameter(16, "Class", "table-filter__small-close-clear-icon");
        builder.CloseComponent();
    }

    private void RenderPopoverContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Class", "d-flex flex-column");
        builder.AddComponentParameter(2, "Spacing", 0);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderPopoverItems);
        builder.CloseComponent();
    }

    /// <summary>
    /// Three stacked rows: condition header, checkbox list, action buttons.
    /// </summary>
    private void RenderPopoverItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)RenderConditionHeader);
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(2);
        builder.AddComponentParameter(3, "Class", "mt-4 mb-2 table-filter__popover-items");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)RenderValueCheckBoxes);
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(5);
        builder.AddComponentParameter(6, "Class", "ml-2");
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)RenderActionButtons);
        builder.CloseComponent();
    }

    private void RenderConditionHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Inline", true);
        builder.AddComponentParameter(2, "Class", "table-filter__popover-title mr-1");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, Title)));
        builder.CloseComponent();

        // The condition menu appears only with more than two values and multi-select; otherwise a
        // fixed Is label is shown. With exactly two values, excluding one value gives the same set
        // as including the other.
        if (_availableValues.Count > 2 && MultipleSelect)
        {
            builder.OpenComponent<MudMenu>(4);
            builder.AddComponentParameter(5, "Label", _condition ? TableFiltersResource.Is : TableFiltersResource.IsNot);
            builder.AddComponentParameter(6, "Class", "table-filter__condition");
            builder.AddComponentParameter(7, "ListClass", "table-filter__condition--list");
            builder.AddComponentParameter(8, "PopoverClass", "table-filter__condition--popover");
            builder.AddComponentParameter(9, "Dense", true);
            builder.AddComponentParameter(10, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(11, "TransformOrigin", Origin.TopLeft);
            builder.AddComponentParameter(12, "EndIcon", ArrowDownIcon);
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment)RenderConditionMenuItems);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudText>(14);
            builder.AddComponentParameter(15, "Inline", true);
            builder.AddComponentParameter(16, "Class", "table-filter__popover-title");
            builder.AddComponentParameter(17, "ChildContent", (RenderFragment)(content => content.AddContent(0, TableFiltersResource.Is)));
            builder.CloseComponent();
        }
    }

    private void RenderConditionMenuItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudMenuItem>(0);
        // Choosing a condition only sets _condition. The ticks stay and are reinterpreted at Ok. A
        // later Cancel rebuilds the ticks under the new condition: after IsNot A is stored as [B,
        // C, D], switching to Is and cancelling ticks B, C and D.
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => _condition = true));
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, TableFiltersResource.Is)));
        builder.CloseComponent();

        builder.OpenComponent<MudMenuItem>(3);
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => _condition = false));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, TableFiltersResource.IsNot)));
        builder.CloseComponent();
    }

    /// <summary>
    /// One checkbox per enum value. Repeating sequence numbers inside the loop is allowed, and with
    /// no key set, frames are matched by position.
    /// </summary>
    private void RenderValueCheckBoxes(RenderTreeBuilder builder)
    {
        foreach (var item in _availableValues)
        {
            builder.OpenComponent<MudCheckBox<bool>>(0);
            builder.AddComponentParameter(1, "Size", Size.Small);
            builder.AddComponentParameter(2, "Color", Color.Primary);
            builder.AddComponentParameter(3, "UnCheckedColor", (Color?)Color.Default);
            builder.AddComponentParameter(4, "Class", "table-filter__popover-item");
            // A foreach loop gives each iteration its own item variable, so every lambda reports
            // the value of its own checkbox.
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, isChecked => OnCheckedChanged(isChecked, item)));
            // Ticked state comes from the working list, so it shows unconfirmed changes.
            builder.AddComponentParameter(6, "Value", _tempSelectedValues.Contains(item));
            builder.AddComponentParameter(7, "Label", item.ToDescriptionString());
            builder.CloseComponent();
        }
    }

    private void RenderActionButtons(RenderTreeBuilder builder)
    {
        // Clear and OK are disabled while nothing is ticked, so OK never confirms an empty list.
        // An empty filter is reached through Clear while something is still ticked, or through the
        // clear icon on the main button. Cancel stays enabled in every case.
        var nothingSelected = !_tempSelectedValues.Any();

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-space-between");

        builder.OpenComponent<MudButton>(2);
        builder.AddComponentParameter(3, "Class", "align-self-start table-filter__clear-btn");
        builder.AddComponentParameter(4, "Disabled", nothingSelected);
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, TableFiltersResource.Clear)));
        builder.CloseComponent();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "d-flex justify-end");

        builder.OpenComponent<MudButton>(9);
        builder.AddComponentParameter(10, "Class", "align-self-end table-filter__cancel-btn rounded-12 mr-4");
        builder.AddComponentParameter(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(content => content.AddContent(0, TableFiltersResource.Cancel)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(13);
        builder.AddComponentParameter(14, "Class", "align-self-end table-filter__ok-btn rounded-12");
        builder.AddComponentParameter(15, "Color", Color.Primary);
        builder.AddComponentParameter(16, "Variant", Variant.Filled);
        builder.AddComponentParameter(17, "DropShadow", false);
        builder.AddComponentParameter(18, "Disabled", nothingSelected);
        builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Ok));
        builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(content => content.AddContent(0, TableFiltersResource.OK)));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}
