/*
 * Shows a dropdown of search results for a generic item type, choosing among three states based on
 * Items. Null Items renders an always-open popover with a spinner, an empty sequence renders the
 * caller's Empty fragment, and any items render a popover list whose visibility follows IsOpen.
 * Each row is drawn by the Item template. Clicking a row closes the popover and then reports the
 * item through SelectedItem. A popover provider is rendered first, with ProviderIsEnabled cascaded
 * to it under the name UsePopoverProvider, and Header and Footer, when set, wrap the rows inside
 * the same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Common
{
    public class SearchList<T> : ComponentBase
    {
        [Parameter]
        public IEnumerable<T> Items { get; set; }

        [Parameter]
        public bool IsOpen { get; set; }

        [Parameter]
        public RenderFragment? Header { get; set; } = null;

        [Parameter]
        public RenderFragment? Footer { get; set; } = null;

        [Parameter]
        public RenderFragment? Empty { get; set; } = null;

        [Parameter]
        public RenderFragment<T>? Item { get; set; } = null;

        [Parameter]
        public string SearchListClass { get; set; } = string.Empty;

        [Parameter]
        public EventCallback<T> SelectedItem { get; set; }

        [Parameter]
        public bool ProviderIsEnabled { get; set; } = false;

        #region Eventos

        /// <summary>
        /// Closes before invoking SelectedItem, so the popover is already hidden and re-rendered
        /// when the parent's handler runs.
        /// </summary>
        protected async Task ListItemOnClick(T item)
        {
            await Close();
            await SelectedItem.InvokeAsync(item);
        }
        protected async Task Close()
        {
            // Changes the component's own IsOpen value; the next render passes it to the popover's
            // Open parameter, which hides the list.
            IsOpen = false;
            // InvokeAsync runs StateHasChanged through the component's dispatcher, so the
            // re-render is queued correctly even when Close is awaited from an event callback.
            await InvokeAsync(StateHasChanged);
        }

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The provider is rendered in every state, including loading and empty, because it
            // comes before any of the early returns below.
            builder.OpenComponent<CascadingValue<bool>>(0);
            builder.AddComponentParameter(1, "Value", ProviderIsEnabled);
            builder.AddComponentParameter(2, "Name", "UsePopoverProvider");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(builder2 =>
            {
                builder2.OpenComponent<MudPopoverProvider>(4);
                builder2.CloseComponent();
            }));
            builder.CloseComponent();

            // Null Items means results are still loading. The spinner popover is forced open
            // regardless of IsOpen, and the list, header and footer are not rendered.
            if (Items == null)
            {
                builder.OpenComponent<MudPopover>(5);
                builder.AddComponentParameter(6, "Open", true);
                builder.AddComponentParameter(7, "Class", "search-loading");
                builder.AddComponentParameter(8, "OverflowBehavior", (OverflowBehavior)3);
                builder.AddComponentParameter(9, "AnchorOrigin", Origin.BottomCenter);
                builder.AddComponentParameter(10, "TransformOrigin", Origin.TopCenter);
                builder.AddComponentParameter(11, "RelativeWidth", true);
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(builder2 =>
                {
                    builder2.OpenComponent<MudGrid>(13);
                    builder2.AddAttribute(14, "ChildContent", (RenderFragment)(builder3 =>
                    {
                        builder3.OpenComponent<MudItem>(15);
                        builder3.AddComponentParameter(16, "xs", 12);
                        builder3.AddComponentParameter(17, "Class", "d-flex justify-center ma-6");
                        builder3.AddAttribute(18, "ChildContent", (RenderFragment)(builder4 =>
                        {
                            builder4.OpenComponent<MudProgressCircular>(19);
                            builder4.AddComponentParameter(20, "Color", Color.Primary);
                            builder4.AddComponentParameter(21, "Size", Size.Small);
                            builder4.AddComponentParameter(22, "Indeterminate", true);
                            builder4.CloseComponent();
                        }));
                        builder3.CloseComponent();
                    }));
                    builder2.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }

            // An empty sequence renders only the Empty fragment, with no popover; if Empty is
            // null, nothing appears.
            if (!Items.Any())
            {
                builder.AddContent(23, Empty);
                return;
            }

            builder.OpenComponent<MudPopover>(24);
            builder.AddComponentParameter(25, "OverflowBehavior", (OverflowBehavior)3);
            builder.AddComponentParameter(26, "Open", IsOpen);
            // Caps the list at 300 pixels high; longer result sets scroll inside the popover.
            builder.AddComponentParameter(27, "MaxHeight", (int?)300);
            builder.AddComponentParameter(28, "AnchorOrigin", Origin.BottomCenter);
            builder.AddComponentParameter(29, "TransformOrigin", Origin.TopCenter);
            builder.AddComponentParameter(30, "RelativeWidth", true);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(builder2 =>
            {
                builder2.OpenComponent<MudList<string>>(32);
                builder2.AddComponentParameter(33, "Dense", true);
                builder2.AddComponentParameter(35, "Class", "search-list " + SearchListClass);
                builder2.AddAttribute(36, "ChildContent", (RenderFragment)(builder3 =>
                {
                    // Without an Item template the list is left empty. Header and footer are
                    // skipped too, because this return comes before them.
                    if (Item == null)
                    {
                        return;
                    }

                    if (Header != null)
                    {
                        builder3.OpenComponent<MudListSubheader>(37);
                        builder3.AddAttribute(38, "ChildContent", (RenderFragment)(builder4 =>
                        {
                            builder4.OpenElement(39, "div");
                            builder4.AddAttribute(40, "class", "search-list__header");
                            builder4.AddContent(41, Header);
                            builder4.CloseElement();
                        }));
                        builder3.CloseComponent();
                    }

                    // Each foreach iteration has its own item variable, so every OnClick lambda
                    // captures the row it was built for.
                    foreach (var item in Items)
                    {
                        builder3.OpenComponent<MudListItem<string>>(42);
                        builder3.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ListItemOnClick(item)));
                        builder3.AddAttribute(44, "ChildContent", (RenderFragment)(builder4 =>
                        {
                            builder4.OpenElement(45, "div");
                            builder4.AddAttribute(46, "class", "search-list__item");
                            builder4.AddContent(47, Item(item));
                            builder4.CloseElement();
                        }));
                        builder3.CloseComponent();
                    }

                    // The footer is a list item like the rows, but no OnClick is attached to it,
                    // so clicking it never calls ListItemOnClick or raises SelectedItem.
                    if (Footer != null)
                    {
                        builder3.OpenComponent<MudListItem<string>>(48);
                        builder3.AddComponentParameter(49, "Class", "search-list__footer text-center pa-0");
                        builder3.AddAttribute(50, "ChildContent", (RenderFragment)(builder4 =>
                        {
                            builder4.AddContent(51, Footer);
                        }));
                        builder3.CloseComponent();
                    }
                }));
                builder2.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
