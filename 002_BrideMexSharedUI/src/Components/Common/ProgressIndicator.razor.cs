/*
 * Renders a step-by-step progress bar in two layouts: a desktop row where each title in StepTitles
 * gets a marker and a line to the next step, and a compact mobile row of dots with only the
 * current step's title beneath. ActiveIndex is the zero-based current step. Steps before it count
 * as completed, and steps after it as pending. Both layouts are emitted on every render from the
 * same two parameters, and the desktop and mobile class names are left to styling.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Common
{
    public class ProgressIndicator : ComponentBase
    {
        [Parameter]
        public string Class { get; set; } = string.Empty;

        [Parameter]
        public List<string>? StepTitles { get; set; }

        [Parameter]
        public int ActiveIndex { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The caller's Class is appended after the fixed layout classes, so it adds to them
            // rather than replacing them.
            builder.AddAttribute(1, "class", "d-flex progress-indicator-desktop align-center justify-center mb-8 mt-9 " + Class);

            builder.OpenElement(2, "section");
            builder.AddAttribute(3, "class", "progress-indicator");

            for (int i = 0; i < StepTitles.Count; i++)
            {
                builder.OpenElement(4, "div");
                // A step is marked active when i <= ActiveIndex, so the current step is
                // highlighted along with every completed one; only index 0 gets first-step.
                builder.AddAttribute(5, "class", "progress-indicator__step " + (i == 0 ? "first-step" : "other-step") + " " + (i <= ActiveIndex ? "active" : ""));

                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "progress-indicator__step-icon");
                // Completed steps (i < ActiveIndex) show an inline SVG icon. The current and later
                // steps show their one-based number, e.g. index 2 shows 3.
                if (i < ActiveIndex)
                {
                    builder.OpenComponent<MudIcon>(8);
                    builder.AddComponentParameter(9, "Icon", (string)("<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M9.55003 17.2769C9.42952 17.2769 9.31734 17.2576 9.21351 17.2192C9.10966 17.1807 9.01094 17.1147 8.91736 17.0211L4.74236 12.8461C4.59749 12.7013 4.52762 12.5231 4.53273 12.3115C4.53787 12.1 4.61287 11.9218 4.75773 11.7769C4.9026 11.632 5.07824 11.5596 5.28466 11.5596C5.49106 11.5596 5.66669 11.632 5.81156 11.7769L9.55003 15.5154L18.1885 6.87693C18.3334 6.73205 18.5116 6.65961 18.7231 6.65961C18.9346 6.65961 19.1128 6.73205 19.2577 6.87693C19.4026 7.0218 19.475 7.2 19.475 7.41153C19.475 7.62307 19.4026 7.80127 19.2577 7.94613L10.1827 17.0211C10.0891 17.1147 9.99041 17.1807 9.88656 17.2192C9.78272 17.2576 9.67055 17.2769 9.55003 17.2769Z\"/>\n    </svg>"));
                    builder.AddComponentParameter(10, "Size", (global::MudBlazor.Size)(global::MudBlazor.Size.Small));
                    builder.CloseComponent();
                }
                else
                {
                    builder.AddContent(11, i + 1);
                }
                builder.CloseElement();
                builder.AddMarkupContent(12, "\n                ");
                builder.OpenElement(13, "p");
                // Title colour has three tiers: with three steps and ActiveIndex 1, index 0 gets
                // color-neutral--500, index 1 gets color-neutral--900 and index 2 gets
                // color-neutral--300.
                builder.AddAttribute(14, "class", "typo__500--14 " + (i < ActiveIndex ? "color-neutral--500" : i == ActiveIndex ? "color-neutral--900" : "color-neutral--300"));
                builder.AddContent(15, StepTitles[i]);
                builder.CloseElement();

                builder.CloseElement();

                // Connector lines go only between steps, so n titles yield n - 1 lines. A line is
                // active when the step on its left is completed, so with ActiveIndex 1 only the
                // first line is active.
                if (i < StepTitles.Count - 1)
                {
                    builder.OpenElement(16, "div");
                    builder.AddAttribute(17, "class", "progress-indicator__indicator-line " + (i < ActiveIndex ? "active" : string.Empty));
                    builder.CloseElement();
                }
            }

            // Closes the section first, then the outer desktop div.
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "progress-indicator-mobile my-2");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "d-flex align-center justify-space-between gap-x-3");

            // Draws one dot per step, using the same i <= ActiveIndex rule as the desktop markers.
            for (int i = 0; i < StepTitles.Count; i++)
            {
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "progress-indicator__step-icon-mobile " + (i <= ActiveIndex ? "active" : ""));
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.AddMarkupContent(25, "\n    ");
            builder.OpenElement(26, "p");
            builder.AddAttribute(27, "class", "mt-2 color-neutral--900 progress-indicator__step-title");
            // The mobile layout shows only the title at ActiveIndex, not the full list.
            builder.AddContent(28, StepTitles[ActiveIndex]);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
