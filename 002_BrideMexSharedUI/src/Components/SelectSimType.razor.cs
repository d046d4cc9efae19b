/*
 * Renders a choice between a cloud SIM card and a virtual number, and navigates to the matching
 * page when one is picked. BuildRenderTree builds both option records on each render, then lays
 * them out as compact stacked cards or as full grid cards, depending on IsDense. Each record
 * carries its texts, CSS classes, markup and navigation action, so DenseCard, FullCard and
 * CardButton stay generic. All three share FeatureList and Text for their inner content. Every
 * clickable element binds OnClick to the record's OnSelect, with this component as the callback
 * receiver.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components;
public class SelectSimType : ComponentBase
{
    /// <summary>
    /// True selects the compact stacked layout; the default false gives the full grid layout.
    /// </summary>
    [Parameter] public bool IsDense { get; set; }

    /// <summary>
    /// Set by the renderer through injection, so the navigation methods rely on being called from
    /// rendered click callbacks.
    /// </summary>
    [Inject] private NavigationManager NavManager { get; set; }

    /// <summary>
    /// NavigationManager resolves the relative URI against the app's base URI, not the current page
    /// path.
    /// </summary>
    protected void NavigateToCloudSimCardPage()
    {
        NavManager.NavigateTo("cloud-sim-card");
    }

    protected void NavigateToVirtualNumberPage()
    {
        NavManager.NavigateTo("virtual-number");
    }

    /// <summary>
    /// Sequence numbers are fixed literals tied to source positions so the renderer can diff frames
    /// across renders. The dense branch uses 0–3 and the grid branch 4–6, so the two layouts never
    /// reuse a number in this builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Both records are rebuilt on every render, and their OnSelect delegates are bound to this
        // instance.
        var cloudSimCard = CloudSimCardOption();
        var virtualNumber = VirtualNumberOption();

        // The early return keeps the grid branch from also rendering when the dense layout is
        // chosen.
        if (IsDense)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-2");
            builder.AddContent(2, DenseCard(cloudSimCard));
            builder.AddContent(3, DenseCard(virtualNumber));
            builder.CloseElement();
            return;
        }

        builder.OpenComponent<MudGrid>(4);
        builder.AddComponentParameter(5, "Class", "mt-4");
        // The cast gives the lambda a delegate type, because AddComponentParameter takes an
        // object. Each fragment has its own sequence space, so numbering restarts at 0.
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(grid =>
        {
            grid.AddContent(0, FullCard(cloudSimCard));
            grid.AddContent(1, FullCard(virtualNumber));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shares its third feature with the virtual-number option; only the buy colour, classes, icons
    /// and action set the two apart.
    /// </summary>
    private SimTypeOption CloudSimCardOption() => new()
    {
        Title = SimCardTypeResource.CloudSimCard,
        Dot = BrideMexIcons.LICAL_DOT,
        Features = new[]
        {
            SimCardTypeResource.PhysicalCardInsertedIntoADevice,
            SimCardTypeResource.TiedToLocalNetworkCoverage,
            SimCardTypeResource.RequiresPersonalIdForRegistration
        },
        PaperClass = "cloud-sim-card-type__paper",
        SelectButtonClass = "cloud-sim-card-types__select-btn",
        SelectTextClass = "color-neutral--700 typo__700--14 mx-6",
        BuyLabel = SimCardTypeResource.BuyCloudSIM,
        BuyColor = Color.Primary,
        DenseBackground = BrideMexIcons.SIM_CARD_TYPE_BG_DENSE_PURPLE,
        Icon = BrideMexIcons.CLOUD_SIM_CARD,
        OnSelect = NavigateToCloudSimCardPage
    };

    private SimTypeOption VirtualNumberOption() => new()
    {
        Title = SimCardTypeResource.VirtualNumber,
        Dot = BrideMexIcons.GREEN_DOT,
        Features = new[]
        {
            SimCardTypeResource.NoPhysicalComponent,
            SimCardTypeResource.CanBeUsedGloballyWithoutRoaming,
            SimCardTypeResource.RequiresPersonalIdForRegistration
        },
        PaperClass = "did-sim-card-type__paper",
        SelectButtonClass = "did-sim-card-types__select-btn",
        SelectTextClass = "color-neutral--700 typo__700--14 mr-6 ml-6",
        BuyLabel = SimCardTypeResource.BuyVirtualNumber,
        BuyColor = Color.Success,
        DenseBackground = BrideMexIcons.SIM_CARD_TYPE_BG_DENSE_GREEN,
        Icon = BrideMexIcons.VIRTUAL_NUMBER,
        OnSelect = NavigateToVirtualNumberPage
    };

    /// <summary>
    /// Builds an outer div with the option's PaperClass, holding a flex row of feature list and buy
    /// button. The background markup sits beside that row as an absolutely positioned element.
    /// </summary>
    private RenderFragment DenseCard(SimTypeOption option) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "rounded-8 relative " + option.PaperClass);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-sm-flex pa-3");

        builder.OpenElement(4, "div");
        builder.OpenComponent<MudGrid>(5);
        builder.AddComponentParameter(6, "Spacing", 0);
        builder.AddComponentParameter(7, "ChildContent", FeatureList(option,
            "mb-2",
            "color-neutral--800 typo__700--16 relative z-10",
            "ml-1 color-neutral--600 typo__400--12 z-10",
            spaceLastFeature: false));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "d-flex align-end pr-1 mt-3 z-10");
        builder.OpenComponent<MudButton>(10);
        builder.AddComponentParameter(11, "Variant", Variant.Filled);
        builder.AddComponentParameter(12, "Color", option.BuyColor);
        builder.AddComponentParameter(13, "DropShadow", false);
        builder.AddComponentParameter(14, "Class", "rounded-8 sim-card-type__btn");
        // The factory adapts the parameterless Action to a click handler that ignores the
        // MouseEventArgs.
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, option.OnSelect));
        builder.AddComponentParameter(16, "ChildContent", Text("typo__700--14", option.BuyLabel));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "absolute sim-card-type__logo");
        // Inserted as raw markup rather than encoded text, since the value holds markup.
        builder.AddMarkupContent(19, option.DenseBackground);
        builder.CloseElement();

        builder.CloseElement();
    };

    /// <summary>
    /// Wraps a full-width paper holding two rows: the large clickable CardButton, then a
    /// right-aligned outlined Select button. Both rows invoke the same OnSelect.
    /// </summary>
    private RenderFragment FullCard(SimTypeOption option) => builder =>
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudPaper>(0);
            item.AddComponentParameter(1, "Class", "rounded-12");
            item.AddComponentParameter(2, "Elevation", 0);
            item.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(0);
                paper.AddComponentParameter(1, "Spacing", 0);
                paper.AddComponentParameter(2, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(0);
                    grid.AddComponentParameter(1, "xs", 12);
                    grid.AddComponentParameter(2, "ChildContent", CardButton(option));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(3);
                    grid.AddComponentParameter(4, "xs", 12);
                    grid.AddComponentParameter(5, "Class", "d-flex justify-end");
                    grid.AddComponentParameter(6, "ChildContent", (RenderFragment)(selectItem =>
                    {
                        selectItem.OpenComponent<MudButton>(0);
                        // The shared select-button class comes first, followed by the
                        // option-specific one from SelectButtonClass.
                        selectItem.AddComponentParameter(1, "Class", "rounded-8 mr-2 mb-2 sim-card-types__select-btn " + option.SelectButtonClass);
                        selectItem.AddComponentParameter(2, "DropShadow", false);
                        selectItem.AddComponentParameter(3, "Variant", Variant.Outlined);
                        selectItem.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, option.OnSelect));
                        selectItem.AddComponentParameter(5, "ChildContent", Text(option.SelectTextClass, SimCardTypeResource.Select));
                        selectItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Makes the whole card one MudButton, with the feature list on the left and the option's icon
    /// markup on the right. PaperClass is placed between the fixed rounding and margin classes.
    /// </summary>
    private RenderFragment CardButton(SimTypeOption option) => builder =>
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Class", "rounded-12 " + option.PaperClass + " ma-2");
        builder.AddComponentParameter(2, "DropShadow", false);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, option.OnSelect));
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-sm-flex pt-1");

            content.OpenElement(2, "div");
            content.AddAttribute(3, "class", "flex-grow-1");
            content.OpenComponent<MudGrid>(4);
            content.AddComponentParameter(5, "Spacing", 0);
            content.AddComponentParameter(6, "Class", "mt-12 ml-6");
            content.AddComponentParameter(7, "ChildContent", FeatureList(option,
                "mb-8",
                "color-neutral--800 typo__700--20",
                "ml-1 color-neutral--600 typo__400--14",
                spaceLastFeature: true));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "mb-n1 text-align-right");
            content.AddMarkupContent(10, option.Icon);
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Emits one title item, then one item per feature, each prefixed by the option's dot markup.
    /// It is static because it reads only its parameters. With three features and spaceLastFeature
    /// false, the first two get "d-flex align-center mb-1" and the third gets "d-flex
    /// align-center". With true, all three keep mb-1. An empty Features array renders only the
    /// title.
    /// </summary>
    private static RenderFragment FeatureList(SimTypeOption option, string titleItemClass, string titleTextClass, string featureTextClass, bool spaceLastFeature) => builder =>
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", titleItemClass);
        builder.AddComponentParameter(3, "ChildContent", Text(titleTextClass, option.Title));
        builder.CloseComponent();

        // Every iteration reuses sequence numbers 4–7, which the renderer permits; without keys,
        // the items are matched by their position.
        for (var i = 0; i < option.Features.Length; i++)
        {
            // Copying into a per-iteration local makes each lambda capture its own feature.
            // Capturing i would make every lambda read the final loop value when the fragment runs
            // later.
            var feature = option.Features[i];
            var isLast = i == option.Features.Length - 1;

            builder.OpenComponent<MudItem>(4);
            builder.AddComponentParameter(5, "xs", 12);
            builder.AddComponentParameter(6, "Class", isLast && !spaceLastFeature ? "d-flex align-center" : "d-flex align-center mb-1");
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(item =>
            {
                item.AddMarkupContent(0, option.Dot);
                item.AddContent(1, Text(featureTextClass, feature));
            }));
            builder.CloseComponent();
        }
    };

    /// <summary>
    /// Wraps a string in MudText; AddContent with a string renders it as encoded text.
    /// </summary>
    private static RenderFragment Text(string cssClass, string text) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    };

    /// <summary>
    /// Init-only record built only by the two option factories. Dot, DenseBackground and Icon hold
    /// markup strings, and the class strings are appended to fixed classes.
    /// </summary>
    private sealed class SimTypeOption
    {
        public string Title { get; init; }
        public string Dot { get; init; }
        public string[] Features { get; init; }
        public string PaperClass { get; init; }
        public string SelectButtonClass { get; init; }
        public string SelectTextClass { get; init; }
        public string BuyLabel { get; init; }
        public Color BuyColor { get; init; }
        public string DenseBackground { get; init; }
        public string Icon { get; init; }
        /// <summary>
        /// A parameterless action, so the same delegate serves every button that selects this
        /// option.
        /// </summary>
        public Action OnSelect { get; init; }
    }
}
