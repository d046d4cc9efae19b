/*
 * Renders the Title text inside a MudText styled as a left-aligned h1, passing the Class parameter
 * through as its CSS class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Common
{
    public class MainTitle : ComponentBase
    {
        [Parameter, EditorRequired]
        public string Title { get; set; } = string.Empty;

        [Parameter, EditorRequired]
        public string Class { get; set; } = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.h1);
            builder.AddComponentParameter(2, "Align", Align.Left);
            // Falls back to an empty class if a caller binds Class to null, since the property
            // initializer only covers the case where the parameter is never set.
            builder.AddComponentParameter(3, "Class", Class ?? "");
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)((builder2) =>
            {
                builder2.AddContent(5, Title);
            }));
            builder.CloseComponent();
        }
    }
}
