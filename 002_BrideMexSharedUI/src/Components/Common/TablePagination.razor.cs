/*
 * Wraps MudPagination with fixed styling and forwards page changes to the parent through
 * SelectedPageChanged, so SelectedPage and SelectedPageChanged can be used together as a two-way
 * binding. The wrapper stays in the markup but is hidden when there is at most one page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Common
{
    public class TablePagination : ComponentBase
    {
        #region Parametros

        [Parameter] public string Class { get; set; } = string.Empty;

        [Parameter] public int PagesCount { get; set; } = default!;
        /// <summary>
        /// Passed to MudPagination as its selected page, so the displayed page follows this value.
        /// </summary>
        [Parameter] public int SelectedPage { get; set; } = default!;
        [Parameter] public EventCallback<int> SelectedPageChanged { get; set; }

        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // A PagesCount of 0 or 1 switches the wrapper to d-none, so the pagination is still
            // built but hidden.
            builder.AddAttribute(1, "class", (PagesCount > 1 ? "d-flex" : "d-none") + " justify-center pt-4 px-4 pb-3 bridemex-table__pagination");

            builder.OpenComponent<MudPagination>(2);
            // The page chosen in MudPagination goes straight to the parent's callback; this
            // component keeps no page state of its own.
            builder.AddComponentParameter(3, "SelectedChanged", EventCallback.Factory.Create<int>(this, SelectedPageChanged));
            builder.AddComponentParameter(4, "Count", PagesCount);
            builder.AddComponentParameter(5, "DropShadow", false);
            builder.AddComponentParameter(6, "ShowPreviousButton", true);
            builder.AddComponentParameter(7, "ShowNextButton", true);
            // First and last buttons appear only past 10 pages, e.g. 11 pages shows them and 10
            // does not.
            builder.AddComponentParameter(8, "ShowFirstButton", PagesCount > 10);
            builder.AddComponentParameter(9, "ShowLastButton", PagesCount > 10);
            builder.AddComponentParameter(10, "Rectangular", true);
            // Shows three pages at each boundary and none in the middle around the selected page.
            builder.AddComponentParameter(11, "BoundaryCount", 3);
            builder.AddComponentParameter(12, "MiddleCount", 0);
            builder.AddComponentParameter(13, "color", Color.Default);
            builder.AddComponentParameter(14, "Class", "d-flex align-center justify-center " + Class);
            builder.AddComponentParameter(15, "Selected", SelectedPage);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
