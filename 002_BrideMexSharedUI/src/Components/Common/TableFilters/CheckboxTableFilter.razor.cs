/*
 * Renders a table-column filter as a button that opens a popover of checkboxes, one for each entry
 * of Items, and reports the chosen entries back to the parent as a list of value strings. The
 * parent owns SelectedValues. The component keeps a separate working list, _tempSelectedItems,
 * which checkbox clicks edit and which is rebuilt from SelectedValues whenever parameters are set
 * or the user cancels. Ok turns the working list into new SelectedValues, either directly or, in
 * the exclude mode chosen from the header menu, as the complement within Items. It then raises
 * SelectedValuesChanged, calls ReloadTable and closes the popover. Clear empties the working list
 * and commits through Ok at once, while the overlay drawn during editing cancels pending edits
 * when clicked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Domain.Models;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common.TableFilters
{
    /// <summary>
    /// All markup comes from the hand-written BuildRenderTree below, so every element, component
    /// and parameter is an explicit builder call with its own fixed sequence number.
    /// </summary>
    public class CheckboxTableFilter : ComponentBase
    {
        /// <summary>
        /// SVG markup used on the toggle icon button inside the filter button while the popover is
        /// open; ChevronDownIcon takes its place while it is closed.
        /// </summary>
        private const string ChevronUpIcon = """
                              <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                  <path fill="currentColor" d="M6.8731 14.5115C6.72822 14.3666 6.65578 14.191 6.65578 13.9846C6.65578 13.7782 6.72822 13.6025 6.8731 13.4577L11.3673 8.96345C11.4609 8.86987 11.5596 8.80384 11.6635 8.76538C11.7673 8.72693 11.8795 8.7077 12 8.7077C12.1205 8.7077 12.2327 8.72693 12.3365 8.76538C12.4404 8.80384 12.5391 8.86987 12.6327 8.96345L17.1519 13.4827C17.2904 13.6211 17.3596 13.7885 17.3596 13.9846C17.3596 14.1808 17.282 14.3564 17.1269 14.5115C16.982 14.6564 16.8064 14.7288 16.6 14.7288C16.3936 14.7288 16.218 14.6564 16.0731 14.5115L12 10.4384L7.9019 14.5365C7.76345 14.675 7.59615 14.7442 7.4 14.7442C7.20385 14.7442 7.02822 14.6666 6.8731 14.5115Z" />
                                  </svg>
                              """;

        /// <summary>
        /// Serves both as the closed-state toggle icon and as the EndIcon of the Is / Is not menu
        /// in the popover header.
        /// </summary>
        private const string ChevronDownIcon = """
                              <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                  <path fill="currentColor" d="M12 14.6615C11.8859 14.6615 11.7753 14.6423 11.6683 14.6038C11.5612 14.5654 11.4609 14.4993 11.3673 14.4058L6.8577 9.89616C6.71283 9.75129 6.64296 9.57822 6.6481 9.37693C6.65321 9.17565 6.72821 9.00257 6.8731 8.85771C7.01796 8.71284 7.1936 8.64041 7.4 8.64041C7.6064 8.64041 7.78203 8.71284 7.9269 8.85771L12 12.9308L16.0885 8.84233C16.2333 8.69747 16.4064 8.62759 16.6077 8.63271C16.809 8.63784 16.982 8.71284 17.1269 8.85771C17.2718 9.00257 17.3442 9.17822 17.3442 9.38463C17.3442 9.59103 17.2718 9.76667 17.1269 9.91153L12.6327 14.4058C12.5391 14.4993 12.4404 14.5654 12.3365 14.6038C12.2327 14.6423 12.1205 14.6615 12 14.6615Z" />
                                  </svg>
                              """;

        /// <summary>
        /// Unlike the chevrons, this holds only path elements with no enclosing svg tag; it is the
        /// icon of the small button that clears the committed selection.
        /// </summary>
        private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        /// <summary>
        /// Shown on the button and as the popover heading; once anything is committed the button
        /// shows it followed by ": " and a summary of the selection.
        /// </summary>
        [Parameter] public string Title { get; set; } = string.Empty;
        /// <summary>
        /// Candidate entries. The working list holds these model instances, so Contains and Remove
        /// on it depend on the model's equality. An empty list disables the filter button.
        /// </summary>
        [Parameter] public List<CheckboxTableFilterModel> Items { get; set; } = new();
        /// <summary>
        /// Committed selection as value strings; values with no matching entry in Items are ignored
        /// when SelectedItems is built, and Ok overwrites this property before notifying the
        /// parent.
        /// </summary>
        [Parameter] public List<string> SelectedValues { get; set; } = new();
        /// <summary>
        /// Raised by Ok with the new SelectedValues, letting the parent keep its own copy in step
        /// with the component.
        /// </summary>
        [Parameter] public EventCallback<List<string>> SelectedValuesChanged { get; set; }
        /// <summary>
        /// Invoked by Ok directly after SelectedValuesChanged has been started, with no null check
        /// in front of it.
        /// </summary>
        [Parameter] public Action ReloadTable { get; set; }

        /// <summary>
        /// Recomputed on every access from Items and SelectedValues and keeps the order of Items;
        /// for example Items A, B, C with SelectedValues [C, A] gives [A, C]. A single render
        /// evaluates it several times.
        /// </summary>
        private List<CheckboxTableFilterModel> SelectedItems =>
            Items.Where(i => SelectedValues.Contains(i.Value)).ToList();
        /// <summary>
        /// When false, checking an entry first empties the working list so the new entry replaces
        /// any earlier one, and the Is / Is not menu is not offered.
        /// </summary>
        [Parameter] public bool MultipleSelect { get; set; } = true;
        /// <summary>
        /// Appended after a space to the button's state class.
        /// </summary>
        [Parameter] public string Class { get; set; } = string.Empty;
        /// <summary>
        /// Default SVG markup for the leading icon on the filter button; callers may pass their own
        /// markup instead.
        /// </summary>
        [Parameter] public string Icon { get; set; } = """
                              <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                  <path fill="currentColor" d="M10.1327 21.3134C9.50451 21.18 8.90514 21.0002 8.33463 20.774C7.76411 20.5477 7.21732 20.2582 6.69425 19.9057C6.4981 19.7775 6.39073 19.6034 6.37213 19.3836C6.35354 19.1637 6.43207 18.966 6.6077 18.7903C6.7359 18.6621 6.89552 18.5887 7.08655 18.5701C7.27757 18.5515 7.45256 18.5929 7.61153 18.6942C8.01666 18.966 8.44872 19.1955 8.9077 19.3827C9.36667 19.5698 9.84616 19.7166 10.3462 19.823C10.5218 19.8705 10.6696 19.966 10.7894 20.1096C10.9093 20.2532 10.9692 20.4128 10.9692 20.5884C10.9692 20.8384 10.8856 21.0352 10.7183 21.1788C10.551 21.3224 10.3558 21.3672 10.1327 21.3134ZM5.16348 17.3557C4.98784 17.5314 4.79265 17.6083 4.5779 17.5865C4.36317 17.5647 4.1917 17.4608 4.0635 17.275C3.70452 16.7532 3.40612 16.207 3.1683 15.6365C2.93048 15.066 2.75132 14.4711 2.6308 13.8519C2.57312 13.6288 2.61447 13.431 2.75485 13.2586C2.89522 13.0862 3.0904 13 3.3404 13C3.51603 13 3.67981 13.0625 3.83173 13.1875C3.98366 13.3125 4.08334 13.4628 4.13078 13.6384C4.23718 14.1423 4.38494 14.6211 4.57405 15.075C4.76315 15.5288 4.99168 15.9615 5.25963 16.3731C5.36091 16.5282 5.40225 16.6987 5.38365 16.8846C5.36507 17.0705 5.29168 17.2275 5.16348 17.3557ZM3.3654 11C3.1154 11 2.91605 10.9137 2.76735 10.7413C2.61863 10.5689 2.56799 10.3711 2.61543 10.1481C2.74876 9.50062 2.92888 8.90254 3.1558 8.3538C3.38274 7.80509 3.68209 7.26022 4.05388 6.7192C4.18209 6.5333 4.35517 6.43042 4.5731 6.41055C4.79105 6.39067 4.98784 6.46855 5.16348 6.6442C5.29168 6.7724 5.36347 6.92945 5.37885 7.11533C5.39424 7.30123 5.35128 7.47174 5.25 7.62685C4.98847 8.02815 4.76154 8.45669 4.56923 8.91245C4.37693 9.36822 4.23078 9.85124 4.13078 10.3615C4.08334 10.5371 3.98783 10.6875 3.84423 10.8125C3.70064 10.9375 3.54103 11 3.3654 11ZM13.7904 21.3076C13.5673 21.355 13.3747 21.3111 13.2125 21.1759C13.0503 21.0406 12.9692 20.8531 12.9692 20.6134C12.9692 20.4378 13.0292 20.274 13.149 20.1221C13.2689 19.9701 13.4167 19.8705 13.5923 19.823C15.4269 19.3948 16.9401 18.4586 18.1317 17.0144C19.3234 15.5701 19.9192 13.8987 19.9192 12C19.9192 10.0948 19.3234 8.41085 18.1317 6.94803C16.9401 5.48521 15.4269 4.55636 13.5923 4.16148C13.4167 4.11405 13.2689 4.01694 13.149 3.87015C13.0292 3.72335 12.9692 3.56214 12.9692 3.3865C12.9692 3.14677 13.0529 2.95671 13.2202 2.81633C13.3875 2.67595 13.5827 2.62947 13.8058 2.6769C16.0122 3.1192 17.8327 4.21023 19.2673 5.94998C20.7019 7.68971 21.4192 9.70637 21.4192 12C21.4192 14.2769 20.6993 16.2801 19.2596 18.0096C17.8198 19.739 15.9968 20.8384 13.7904 21.3076ZM7.54615 5.34035C7.38077 5.44164 7.20769 5.47881 7.02693 5.45188C6.84616 5.42496 6.69489 5.3474 6.5731 5.2192C6.40387 5.04355 6.33015 4.8442 6.35195 4.62113C6.37374 4.39806 6.4827 4.22243 6.67885 4.09423C7.21475 3.74166 7.76892 3.44903 8.34135 3.21633C8.9138 2.98365 9.50451 2.80384 10.1135 2.6769C10.3366 2.62947 10.5318 2.67595 10.6991 2.81633C10.8664 2.95671 10.95 3.14677 10.95 3.3865C10.95 3.56214 10.8875 3.72335 10.7625 3.87015C10.6375 4.01694 10.4872 4.11405 10.3116 4.16148C9.83079 4.26148 9.35995 4.4118 8.89905 4.61245C8.43814 4.8131 7.98717 5.05574 7.54615 5.34035Z" />
                                  </svg>
                              """;

        /// <summary>
        /// Filter mode: true means the checked entries are the selection (Is), false means every
        /// other entry of Items is (Is not). Only the header menu sets it to false, and Ok sets it
        /// back to true after committing.
        /// </summary>
        private bool _condition = true;
        /// <summary>
        /// Drives the popover's Open parameter, the chevron choice and whether the overlay is
        /// rendered.
        /// </summary>
        private bool _isFilterOpen;

        /// <summary>
        /// Pending, uncommitted selection. Checkbox states are read from it, and the Clear and OK
        /// buttons in the popover are disabled while it is empty.
        /// </summary>
        private List<CheckboxTableFilterModel> _tempSelectedItems = new();

        /// <summary>
        /// Runs each time the parent supplies parameters, so whenever the parent re-renders this
        /// component, unconfirmed checkbox edits are replaced by the committed selection.
        /// </summary>
        protected override void OnParametersSet()
        {
            _tempSelectedItems = SelectedItems.ToList();
        }

        /// <summary>
        /// Commits an empty selection at once. With an empty working list Ok takes its include
        /// branch whatever the mode, so SelectedValues becomes empty, the parent is notified and
        /// the table reloads. Reached from the small close button on the filter button and from the
        /// Clear button in the popover.
        /// </summary>
        private void Clear()
        {
            _tempSelectedItems.Clear();
            Ok();
        }

        /// <summary>
        /// Checkbox handler for a single entry; it edits only the working list, and nothing reaches
        /// the parent until Ok runs.
        /// </summary>
        private void OnCheckedChanged(bool? isChecked, CheckboxTableFilterModel value)
        {
            // A null checkbox value carries no checked or unchecked state, so it is ignored.
            if (!isChecked.HasValue) return;
            if (isChecked.Value)
            {
                // In single-select mode the previous choice is dropped so that only the newly
                // checked entry stays.
                if (!MultipleSelect) _tempSelectedItems.Clear();
                _tempSelectedItems.Add(value);
            }
            else
            {
                // Removes the first instance equal to the entry, by the model's equality.
                _tempSelectedItems.Remove(value);
            }
        }

        /// <summary>
        /// Commits pending edits. Example: Items A, B, C, D and working list [B]; in Is mode
        /// SelectedValues becomes [B], in Is not mode it becomes [A, C, D] in the order of Items.
        /// </summary>
        private void Ok()
        {
            // An empty working list always means no filter, even in Is not mode, instead of
            // turning into every entry of Items.
            if (_condition || _tempSelectedItems.Count == 0)
                SelectedValues = _tempSelectedItems.Select(i => i.Value).ToList();
            else
                SelectedValues = Items
                    .Where(v => !_tempSelectedItems.Contains(v))
                    .Select(i => i.Value)
                    .ToList();
            // The committed values are now the included set, so the mode returns to include.
            _condition = true;

            // The returned task is not awaited, so ReloadTable runs as soon as the callback hands
            // back control, which for an asynchronous handler can be before that handler has
            // finished.
            SelectedValuesChanged.InvokeAsync(SelectedValues);
            ReloadTable();
            // Hides the popover and drops the overlay on the next render.
            _isFilterOpen = false;
        }

        /// <summary>
        /// Discards pending edits by rebuilding the working list from the committed selection, then
        /// closes the popover. SelectedValues and the parent are untouched, and _condition is left
        /// as it is, so a chosen Is not mode survives a cancel.
        /// </summary>
        private void Cancel()
        {
            _tempSelectedItems = SelectedItems.ToList();
            _isFilterOpen = false;
        }

        /// <summary>
        /// Layout: a div holding the filter button and the popover, followed by the overlay while
        /// open. Sequence numbers are fixed literals so the renderer can match frames between
        /// renders. Entries built inside the Items loop reuse the same numbers on every pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "flex-none");

            builder.OpenComponent<MudButton>(2);
            // The active class marks a committed selection; unconfirmed checks do not change it.
            builder.AddComponentParameter(3, "Class", (SelectedItems.Count > 0 ? "table-filter__btn--active" : "table-filter__btn") + " " + Class);
            builder.AddComponentParameter(4, "DropShadow", false);
            builder.AddComponentParameter(5, "Disabled", Items.Count == 0);
            // Toggles the popover without touching the working list, so reopening shows whatever
            // was pending when it closed.
            builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isFilterOpen = !_isFilterOpen));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(buttonContent =>
            {
                buttonContent.OpenComponent<MudIcon>(8);
                buttonContent.AddComponentParameter(9, "Icon", Icon);
                buttonContent.AddComponentParameter(10, "Class", "table-filter__btn--icon mx-1");
                buttonContent.CloseComponent();
                buttonContent.AddMarkupContent(11, "\n        ");

                buttonContent.OpenComponent<MudText>(12);
                buttonContent.AddComponentParameter(13, "Class", "mr-1" + (SelectedItems.Count > 0 ? " typo__700--14" : " typo__400--14"));
                buttonContent.AddAttribute(14, "ChildContent", (RenderFragment)(titleContent =>
                    titleContent.AddContent(15, SelectedItems.Count > 0 ? Title + ": " : Title)));
                buttonContent.CloseComponent();
                buttonContent.AddMarkupContent(16, "\n        ");

                buttonContent.OpenComponent<MudText>(17);
                buttonContent.AddComponentParameter(18, "Class", SelectedItems.Count > 0 ? "typo__400--14 mr-1" : string.Empty);
                // Summary of the committed selection: display texts, or values where Text is null,
                // joined by commas and passed to StringExtension.MakeShortFromBegin with a length
                // of 25.
                buttonContent.AddAttribute(19, "ChildContent", (RenderFragment)(selectionContent =>
                    selectionContent.AddContent(20, SelectedItems.Count > 0
                        ? StringExtension.MakeShortFromBegin(string.Join(",", SelectedItems.Select(i => i.Text ?? i.Value)), 25)
                        : string.Empty)));
                buttonContent.CloseComponent();

                // The clear button appears only for a committed selection.
                if (SelectedItems.Count > 0)
                {
                    buttonContent.OpenComponent<MudIconButton>(21);
                    buttonContent.AddComponentParameter(22, "Icon", CloseIcon);
                    // Clear commits straight away, so the selection can be removed without opening
                    // the popover.
                    buttonContent.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                    buttonContent.AddComponentParameter(24, "Class", "table-filter__small-close-clear-icon");
                    buttonContent.CloseComponent();
                }

                buttonContent.OpenComponent<MudIconButton>(25);
                // Also toggles the popover, the same as clicking the surrounding button.
                buttonContent.AddComponentParameter(26, "Icon", _isFilterOpen ? ChevronUpIcon : ChevronDownIcon);
                buttonContent.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isFilterOpen = !_isFilterOpen));
                buttonContent.AddComponentParameter(28, "Class", "table-filter__small-close-clear-icon");
                buttonContent.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(29, "\n    ");

            // Visibility follows _isFilterOpen; the popover is anchored so its top-left corner
            // sits under the bottom-left corner of the container.
            builder.OpenComponent<MudPopover>(30);
            builder.AddComponentParameter(31, "Open", _isFilterOpen);
            builder.AddComponentParameter(32, "AnchorOrigin", Origin.BottomLeft);
            builder.AddComponentParameter(33, "TransformOrigin", Origin.TopLeft);
            builder.AddComponentParameter(34, "Elevation", 0);
            builder.AddComponentParameter(35, "Class", "table-filter__popover pa-3");
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(popoverContent =>
            {
                popoverContent.OpenComponent<MudGrid>(37);
                popoverContent.AddComponentParameter(38, "Class", "d-flex flex-column");
                popoverContent.AddComponentParameter(39, "Spacing", 0);
                popoverContent.AddAttribute(40, "ChildContent", (RenderFragment)(gridContent =>
                {
                    gridContent.OpenComponent<MudItem>(41);
                    gridContent.AddAttribute(42, "ChildContent", (RenderFragment)(headerContent =>
                    {
                        headerContent.OpenComponent<MudText>(43);
                        headerContent.AddComponentParameter(44, "Inline", true);
                        headerContent.AddComponentParameter(45, "Class", "table-filter__popover-title mr-1");
                        headerContent.AddAttribute(46, "ChildContent", (RenderFragment)(titleContent =>
                            titleContent.AddContent(47, Title)));
                        headerContent.CloseComponent();

                        // The Is / Is not choice is offered only for multi-select lists with more
                        // than two entries; otherwise a static Is label is shown and the mode
                        // cannot be changed here.
                        if (Items.Count > 2 && MultipleSelect)
                        {
                            headerContent.OpenComponent<MudMenu>(48);
                            // The label shows the current mode, which may not be committed yet.
                            headerContent.AddComponentParameter(49, "Label", _condition ? TableFiltersResource.Is : TableFiltersResource.IsNot);
                            headerContent.AddComponentParameter(50, "Class", "table-filter__condition");
                            headerContent.AddComponentParameter(51, "ListClass", "table-filter__condition--list");
                            headerContent.AddComponentParameter(52, "PopoverClass", "table-filter__condition--popover");
                            headerContent.AddComponentParameter(53, "Dense", true);
                            headerContent.AddComponentParameter(54, "AnchorOrigin", Origin.BottomLeft);
                            headerContent.AddComponentParameter(55, "TransformOrigin", Origin.TopLeft);
                            headerContent.AddComponentParameter(56, "EndIcon", ChevronDownIcon);
                            headerContent.AddAttribute(57, "ChildContent", (RenderFragment)(menuContent =>
                            {
                                menuContent.OpenComponent<MudMenuItem>(58);
                                // Choosing a mode only sets _condition; nothing is committed until
                                // OK, and Cancel keeps the choice.
                                menuContent.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _condition = true; }));
                                menuContent.AddAttribute(60, "ChildContent", (RenderFragment)(isContent =>
                                    isContent.AddContent(61, TableFiltersResource.Is)));
                                menuContent.CloseComponent();
                                menuContent.AddMarkupContent(62, "\n                        ");

                                menuContent.OpenComponent<MudMenuItem>(63);
                                menuContent.AddComponentParameter(64, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _condition = false; }));
                                menuContent.AddAttribute(65, "ChildContent", (RenderFragment)(isNotContent =>
                                    isNotContent.AddContent(66, TableFiltersResource.IsNot)));
                                menuContent.CloseComponent();
                            }));
                            headerContent.CloseComponent();
                        }
                        else
                        {
                            headerContent.OpenComponent<MudText>(67);
                            headerContent.AddComponentParameter(68, "Inline", true);
                            headerContent.AddComponentParameter(69, "Class", "table-filter__popover-title");
                            headerContent.AddAttribute(70, "ChildContent", (RenderFragment)(isContent =>
                                isContent.AddContent(71, TableFiltersResource.Is)));
                            headerContent.CloseComponent();
                        }
                    }));
                    gridContent.CloseComponent();
                    gridContent.AddMarkupContent(72, "\n            ");

                    gridContent.OpenComponent<MudItem>(73);
                    gridContent.AddComponentParameter(74, "Class", "mt-4 mb-2 table-filter__popover-items");
                    gridContent.AddAttribute(75, "ChildContent", (RenderFragment)(itemsContent =>
                    {
                        // Each iteration has its own item variable, so each checkbox's
                        // ValueChanged callback below passes its own entry.
                        foreach (var item in Items)
                        {
                            itemsContent.OpenElement(76, "div");
                            itemsContent.AddAttribute(77, "class", "table-filter__popover-item");

                            itemsContent.OpenComponent<MudCheckBox<bool>>(78);
                            itemsContent.AddComponentParameter(79, "Size", Size.Small);
                            itemsContent.AddComponentParameter(80, "Color", Color.Primary);
                            itemsContent.AddComponentParameter(81, "UnCheckedColor", (Color?)Color.Default);
                            // Routes the new checkbox value to OnCheckedChanged, which edits only
                            // the working list.
                            itemsContent.AddComponentParameter(82, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool isChecked) => OnCheckedChanged(isChecked, item)));
                            itemsContent.AddComponentParameter(83, "Class", "table-filter__popover-item-checkbox");
                            // The checked state comes from the pending edits, not from the
                            // committed selection.
                            itemsContent.AddComponentParameter(84, "Value", _tempSelectedItems.Contains(item));
                            itemsContent.AddAttribute(85, "ChildContent", (RenderFragment)(checkboxContent =>
                            {
                                checkboxContent.OpenElement(86, "div");
                                checkboxContent.AddAttribute(87, "class", "d-flex align-center");

                                // An optional thumbnail, drawn at 22 by 15 pixels, is shown only
                                // when ImageUrl is neither null nor empty.
                                if (!string.IsNullOrEmpty(item.ImageUrl))
                                {
                                    checkboxContent.OpenComponent<MudImage>(88);
                                    checkboxContent.AddComponentParameter(89, "Src", item.ImageUrl);
                                    checkboxContent.AddComponentParameter(90, "Width", (int?)22);
                                    checkboxContent.AddComponentParameter(91, "Height", (int?)15);
                                    checkboxContent.AddComponentParameter(92, "Class", "mr-2 rounded");
                                    checkboxContent.AddComponentParameter(93, "ObjectFit", ObjectFit.Cover);
                                    checkboxContent.CloseComponent();
                                }

                                checkboxContent.OpenComponent<MudText>(94);
                                checkboxContent.AddComponentParameter(95, "Class", "table-filter__popover-item-text");
                                checkboxContent.AddAttribute(96, "ChildContent", (RenderFragment)(textContent =>
                                    textContent.AddContent(97, item.Text ?? item.Value)));
                                checkboxContent.CloseComponent();

                                checkboxContent.CloseElement();
                            }));
                            itemsContent.CloseComponent();

                            itemsContent.CloseElement();
                        }
                    }));
                    gridContent.CloseComponent();
                    gridContent.AddMarkupContent(98, "\n            ");

                    gridContent.OpenComponent<MudItem>(99);
                    gridContent.AddComponentParameter(100, "Class", "ml-2");
                    gridContent.AddAttribute(101, "ChildContent", (RenderFragment)(actionsContent =>
                    {
                        actionsContent.OpenElement(102, "div");
                        actionsContent.AddAttribute(103, "class", "d-flex justify-space-between");

                        actionsContent.OpenComponent<MudButton>(104);
                        actionsContent.AddComponentParameter(105, "Class", "align-self-start table-filter__clear-btn");
                        // Clear and OK are both disabled while the working list is empty, so from
                        // the popover an empty selection can only come from Clear, and that
                        // commits immediately.
                        actionsContent.AddComponentParameter(106, "Disabled", !_tempSelectedItems.Any());
                        actionsContent.AddComponentParameter(107, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                        actionsContent.AddAttribute(108, "ChildContent", (RenderFragment)(clearContent =>
                            clearContent.AddContent(109, TableFiltersResource.Clear)));
                        actionsContent.CloseComponent();
                        actionsContent.AddMarkupContent(110, "\n                    ");

                        actionsContent.OpenElement(111, "div");
                        actionsContent.AddAttribute(112, "class", "d-flex justify-end");

                        actionsContent.OpenComponent<MudButton>(113);
                        actionsContent.AddComponentParameter(114, "Class", "align-self-end table-filter__cancel-btn rounded-12 mr-4");
                        // Cancel only resets the working list and closes the popover, without
                        // notifying the parent.
                        actionsContent.AddComponentParameter(115, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                        actionsContent.AddAttribute(116, "ChildContent", (RenderFragment)(cancelContent =>
                            cancelContent.AddContent(117, TableFiltersResource.Cancel)));
                        actionsContent.CloseComponent();
                        actionsContent.AddMarkupContent(118, "\n                        ");

                        actionsContent.OpenComponent<MudButton>(119);
                        actionsContent.AddComponentParameter(120, "Class", "align-self-end table-filter__ok-btn rounded-12");
                        actionsContent.AddComponentParameter(121, "Color", Color.Primary);
                        actionsContent.AddComponentParameter(122, "Variant", Variant.Filled);
                        actionsContent.AddComponentParameter(123, "DropShadow", false);
                        actionsContent.AddComponentParameter(124, "Disabled", !_tempSelectedItems.Any());
                        // OK commits the working list through Ok, applying the current mode.
                        actionsContent.AddComponentParameter(125, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Ok));
                        actionsContent.AddAttribute(126, "ChildContent", (RenderFragment)(okContent =>
                            okContent.AddContent(127, TableFiltersResource.OK)));
                        actionsContent.CloseComponent();

                        actionsContent.CloseElement();
                        actionsContent.CloseElement();
                    }));
                    gridContent.CloseComponent();
                }));
                popoverContent.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();

            // While open, an overlay is drawn after the container; clicking it runs Cancel, the
            // same as the Cancel button, so clicking outside discards pending edits.
            if (_isFilterOpen)
            {
                builder.OpenComponent<Overlay>(128);
                builder.AddComponentParameter(129, "OnOverlayClick", EventCallback.Factory.Create(this, Cancel));
                builder.CloseComponent();
            }
        }
    }
}
