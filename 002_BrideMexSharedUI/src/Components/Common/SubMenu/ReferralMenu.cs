/*
 * Renders a fixed referral sub-menu: a SubMenu component with a resource title, whose child
 * content is a dense MudNavMenu holding three MudNavLink entries. Each entry has an href, inline
 * SVG icon markup and a resource label. The component takes no parameters and keeps no state, so
 * each render builds the same tree from the same literals and resource values. Each href comes
 * from UrlExtension.ChangeHideSubMenu, called with a relative referral path and true. Nested
 * RenderFragment lambdas carry the content down each level, and the sequence numbers run from 0 to
 * 27 across all of them without repeats.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.SharedUI.Extensions;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common.SubMenu;

/// <summary>
/// Has no parameters or fields; all output is decided by the literal values and resource lookups in
/// BuildRenderTree.
/// </summary>
public class ReferralMenu : ComponentBase
{
    /// <summary>
    /// Builds the tree by hand. Each Open call is matched by a Close at the same nesting level, and
    /// the fixed sequence numbers let the renderer match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // Outer wrapper; its class string applies the first-submenu styling and pa-6 padding to
        // the whole block.
        builder.OpenComponent<BrideMex.SharedUI.Components.Common.SubMenu.SubMenu>(0);
        builder.AddComponentParameter(1, "Class", "first-submenu pa-6");
        // TypeCheck<string> passes the value through unchanged while making the compiler require a
        // string for the Title parameter.
        builder.AddComponentParameter(2, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::BrideMex.Web.Infrastructure.Resources.ReferralResource.Referral));
        // Typo is passed to SubMenu as a plain class string of typography and colour classes; how
        // it is applied is up to SubMenu.
        builder.AddComponentParameter(3, "Typo", "typo__500--16 color-neutral--400");
        // Everything inside SubMenu is supplied as its ChildContent fragment. builder2 is the
        // builder the renderer hands in when the fragment runs, not the outer builder.
        builder.AddAttribute(4, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder2) => {
            // A single MudNavMenu groups the three links, so they share its dense margin, dark
            // colour and rounded style.
            builder2.OpenComponent<global::MudBlazor.MudNavMenu>(5);
            builder2.AddComponentParameter(6, "Margin", Margin.Dense);
            builder2.AddComponentParameter(7, "Color", Color.Dark);
            builder2.AddComponentParameter(8, "Rounded", true);
            // mt-4 adds top margin above the link list.
            builder2.AddComponentParameter(9, "Class", "mt-4");
            // The links are the nav menu's ChildContent. They appear in the order added here:
            // overview, rewards, then withdraw history.
            builder2.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder3) => {
                // First link, which uses sequence numbers 11 to 15.
                builder3.OpenComponent<global::MudBlazor.MudNavLink>(11);
                // The href is whatever ChangeHideSubMenu returns for "referral/overview" with
                // true. All three links use the same call, and only the path differs.
                builder3.AddComponentParameter(12, "Href", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::BrideMex.SharedUI.Extensions.UrlExtension.ChangeHideSubMenu("referral/overview", true)));
                // Icon takes raw SVG markup as a string; the verbatim string doubles each quote.
                // Each of the three icons uses its own mask id, so a url(#...) reference in one
                // SVG does not resolve to another icon's mask on the same page.
                builder3.AddComponentParameter(13, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(@"<svg width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" xmlns=""http://www.w3.org/2000/svg""><mask id=""mask0_5856_12058"" style=""mask-type:alpha"" maskUnits=""userSpaceOnUse"" x=""0"" y=""0"" width=""24"" height=""24"">
        <path d=""M0 0H24V24H0V0Z"" fill=""#D9D9D9""/></mask><g mask=""url(#mask0_5856_12058)""><path d=""M12.308 16.0769C13.4411 16.0769 14.4035 15.6803 15.1951 14.8871C15.9868 14.0939 16.3826 13.1308 16.3826 11.9977C16.3826 10.8646 15.986 9.90224 15.1929 9.11058C14.3997 8.31891 13.4366 7.92308 12.3035 7.92308C11.1704 7.92308 10.208 8.31966 9.41633 9.11282C8.62466 9.90601 8.22883 10.8692 8.22883 12.0023C8.22883 13.1353 8.62541 14.0977 9.41858 14.8894C10.2118 15.681 11.1749 16.0769 12.308 16.0769ZM12.3057 14.7C11.5557 14.7 10.9182 14.4375 10.3932 13.9125C9.86823 13.3875 9.60573 12.75 9.60573 12C9.60573 11.25 9.86823 10.6125 10.3932 10.0875C10.9182 9.56247 11.5557 9.29997 12.3057 9.29997C13.0557 9.29997 13.6932 9.56247 14.2182 10.0875C14.7432 10.6125 15.0057 11.25 15.0057 12C15.0057 12.75 14.7432 13.3875 14.2182 13.9125C13.6932 14.4375 13.0557 14.7 12.3057 14.7ZM12.3057 19C10.1173 19 8.11119 18.4243 6.28748 17.273C4.46378 16.1217 3.07307 14.5653 2.11537 12.6038C2.07179 12.5269 2.04167 12.4353 2.025 12.3291C2.00833 12.223 2 12.1132 2 12C2 11.8867 2.00833 11.777 2.025 11.6708C2.04167 11.5646 2.07179 11.4731 2.11537 11.3961C3.07307 9.43461 4.46378 7.87821 6.28748 6.72692C8.11119 5.57564 10.1173 5 12.3057 5C14.4942 5 16.5003 5.57564 18.324 6.72692C20.1477 7.87821 21.5384 9.43461 22.4961 11.3961C22.5397 11.4731 22.5698 11.5646 22.5865 11.6708C22.6031 11.777 22.6115 11.8867 22.6115 12C22.6115 12.1132 22.6031 12.223 22.5865 12.3291C22.5698 12.4353 22.5397 12.5269 22.4961 12.6038C21.5384 14.5653 20.1477 16.1217 18.324 17.273C16.5003 18.4243 14.4942 19 12.3057 19ZM12.3057 17.5C14.1891 17.5 15.9182 17.0041 17.4932 16.0125C19.0682 15.0208 20.2724 13.6833 21.1057 12C20.2724 10.3166 19.0682 8.97914 17.4932 7.98747C15.9182 6.99581 14.1891 6.49997 12.3057 6.49997C10.4224 6.49997 8.69322 6.99581 7.11823 7.98747C5.54323 8.97914 4.33906 10.3166 3.50572 12C4.33906 13.6833 5.54323 15.0208 7.11823 16.0125C8.69322 17.0041 10.4224 17.5 12.3057 17.5Z"" fill=""#667085""/>
        </g> </svg>"));
                // The label is SubMenuResource.Overview, added as plain text content of the link.
                builder3.AddAttribute(14, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder4) => {
                    builder4.AddContent(15, global::BrideMex.Web.Infrastructure.Resources.SubMenuResource.Overview);
                }));
                builder3.CloseComponent();
                // Only whitespace between links; it adds no visible element.
                builder3.AddMarkupContent(16, "\n            ");
                // Second link, built the same way with the next free sequence numbers, 17 to 21.
                builder3.OpenComponent<global::MudBlazor.MudNavLink>(17);
                // Path "referral/rewards", passed through the same ChangeHideSubMenu call with
                // true.
                builder3.AddComponentParameter(18, "Href", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::BrideMex.SharedUI.Extensions.UrlExtension.ChangeHideSubMenu("referral/rewards", true)));
                // Same SVG-as-string pattern as the first icon, with a different mask id and
                // different path data.
                builder3.AddComponentParameter(19, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(@"<svg width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
        <mask id=""mask0_5856_12067"" style=""mask-type:alpha"" maskUnits=""userSpaceOnUse"" x=""0"" y=""0"" width=""24"" height=""24"">
        <rect width=""24"" height=""24"" fill=""#D9D9D9""/>
        </mask><g mask=""url(#mask0_5856_12067)"">
        <path d=""M8.35 14.8654C8.60897 15.6077 8.98108 16.1974 9.46635 16.6346C9.9516 17.0718 10.5603 17.3756 11.2923 17.5462V18.125C11.2923 18.3071 11.3606 18.4663 11.4971 18.6029C11.6336 18.7394 11.7929 18.8077 11.975 18.8077C12.157 18.8077 12.3163 18.7394 12.4529 18.6029C12.5894 18.4663 12.6577 18.3071 12.6577 18.125V17.5962C13.4333 17.491 14.1355 17.1997 14.7644 16.7221C15.3932 16.2446 15.7077 15.5205 15.7077 14.55C15.7077 13.85 15.5012 13.2308 15.0884 12.6923C14.6756 12.1539 13.8692 11.668 12.6692 11.2346C11.6179 10.8756 10.9198 10.5647 10.575 10.3019C10.2301 10.0391 10.0577 9.67181 10.0577 9.20001C10.0577 8.72821 10.2343 8.34487 10.5875 8.05001C10.9407 7.75512 11.4282 7.60768 12.05 7.60768C12.5705 7.60768 12.9904 7.73044 13.3096 7.97596C13.6288 8.22147 13.8743 8.52948 14.0461 8.89998L15.2807 8.40386C15.0717 7.87181 14.731 7.41636 14.2586 7.03751C13.7862 6.65867 13.2692 6.44746 12.7077 6.40386V5.87501C12.7077 5.69296 12.6394 5.53366 12.5029 5.39713C12.3663 5.2606 12.207 5.19233 12.025 5.19233C11.8429 5.19233 11.6836 5.2606 11.5471 5.39713C11.4106 5.53366 11.3423 5.69296 11.3423 5.87501V6.40386C10.4897 6.56796 9.83493 6.91379 9.37788 7.44136C8.92083 7.96892 8.6923 8.55514 8.6923 9.20001C8.6923 9.95129 8.91987 10.5558 9.375 11.0135C9.83012 11.4712 10.5718 11.8846 11.6 12.2539C12.6628 12.6436 13.3888 12.9933 13.7779 13.3029C14.167 13.6125 14.3615 14.0282 14.3615 14.55C14.3615 15.1769 14.1352 15.6324 13.6827 15.9164C13.2301 16.2003 12.7208 16.3423 12.1548 16.3423C11.5888 16.3423 11.0836 16.1731 10.6394 15.8346C10.1952 15.4962 9.85382 15.0013 9.61535 14.35L8.35 14.8654ZM12.0016 21.5C10.6877 21.5 9.45268 21.2506 8.29655 20.752C7.1404 20.2533 6.13472 19.5766 5.2795 18.7217C4.42427 17.8669 3.74721 16.8616 3.24833 15.706C2.74944 14.5504 2.5 13.3156 2.5 12.0017C2.5 10.6877 2.74933 9.45271 3.248 8.29658C3.74667 7.14043 4.42342 6.13475 5.27825 5.27953C6.1331 4.4243 7.13834 3.74724 8.29398 3.24836C9.44959 2.74947 10.6844 2.50003 11.9983 2.50003C13.3122 2.50003 14.5473 2.74936 15.7034 3.24803C16.8596 3.7467 17.8652 4.42345 18.7205 5.27828C19.5757 6.13313 20.2527 7.13837 20.7516 8.29401C21.2505 9.44962 21.5 10.6844 21.5 11.9983C21.5 13.3123 21.2506 14.5473 20.752 15.7034C20.2533 16.8596 19.5765 17.8653 18.7217 18.7205C17.8669 19.5757 16.8616 20.2528 15.706 20.7517C14.5504 21.2505 13.3156 21.5 12.0016 21.5ZM12 20C14.2333 20 16.125 19.225 17.675 17.675C19.225 16.125 20 14.2333 20 12C20 9.76667 19.225 7.87501 17.675 6.32501C16.125 4.77501 14.2333 4.00001 12 4.00001C9.76664 4.00001 7.87498 4.77501 6.32498 6.32501C4.77498 7.87501 3.99998 9.76667 3.99998 12C3.99998 14.2333 4.77498 16.125 6.32498 17.675C7.87498 19.225 9.76664 20 12 20Z"" fill=""#667085""/>
        </g></svg>"));
                // The label is SubMenuResource.Rewards.
                builder3.AddAttribute(20, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder4) => {
                    builder4.AddContent(21, global::BrideMex.Web.Infrastructure.Resources.SubMenuResource.Rewards);
                }));
                builder3.CloseComponent();
                // Whitespace markup again, at sequence 22, before the last link.
                builder3.AddMarkupContent(22, "\n            ");
                // Third link, which uses sequence numbers 23 to 27, the last in this component.
                builder3.OpenComponent<global::MudBlazor.MudNavLink>(23);
                // Path "referral/withdraw-history", passed through the same ChangeHideSubMenu call
                // with true.
                builder3.AddComponentParameter(24, "Href", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(global::BrideMex.SharedUI.Extensions.UrlExtension.ChangeHideSubMenu("referral/withdraw-history", true)));
                // Icon markup for this link; like the others, it is a 24 by 24 SVG with its own
                // mask id.
                builder3.AddComponentParameter(25, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(@"<svg width=""24"" height=""24"" viewBox=""0 0 24 24"" fill=""none"" xmlns=""http://www.w3.org/2000/svg"">
        <mask id=""mask0_5856_12085"" style=""mask-type:alpha"" maskUnits=""userSpaceOnUse"" x=""0"" y=""0"" width=""24"" height=""24"">
        <rect width=""24"" height=""24"" fill=""#D9D9D9""/>
        </mask>
        <g mask=""url(#mask0_5856_12085)"">
        <path d=""M12.7883 11.6962L15.5383 14.4462C15.6768 14.5846 15.7476 14.7587 15.7508 14.9683C15.754 15.1779 15.6832 15.3551 15.5383 15.5C15.3935 15.6449 15.2178 15.7173 15.0114 15.7173C14.805 15.7173 14.6294 15.6449 14.4845 15.5L11.5595 12.575C11.4659 12.4814 11.3973 12.3794 11.3537 12.2691C11.3101 12.1587 11.2883 12.0446 11.2883 11.9269V7.74998C11.2883 7.5375 11.3602 7.35938 11.5041 7.21563C11.6479 7.07188 11.8261 7.00001 12.0387 7.00001C12.2512 7.00001 12.4293 7.07188 12.5729 7.21563C12.7165 7.35938 12.7883 7.5375 12.7883 7.74998V11.6962ZM11.9806 20.5C10.0345 20.5 8.29827 19.9138 6.77199 18.7413C5.24572 17.5689 4.24604 16.0468 3.77296 14.175C3.70886 13.9519 3.73002 13.7423 3.83644 13.5462C3.94284 13.35 4.10812 13.225 4.33229 13.1712C4.544 13.1173 4.73191 13.1606 4.89601 13.301C5.06011 13.4413 5.17421 13.6179 5.23831 13.8308C5.64601 15.3551 6.4755 16.5978 7.72679 17.5587C8.97807 18.5196 10.396 19 11.9806 19C13.9306 19 15.5848 18.3208 16.9431 16.9625C18.3015 15.6042 18.9806 13.95 18.9806 12C18.9806 10.05 18.3015 8.39584 16.9431 7.03751C15.5848 5.67917 13.9306 5.00001 11.9806 5.00001C10.8883 5.00001 9.86462 5.24263 8.90949 5.72788C7.95437 6.21313 7.13194 6.88076 6.44219 7.73076H8.30759C8.52007 7.73076 8.69819 7.80266 8.84194 7.94648C8.98569 8.09028 9.05756 8.26848 9.05756 8.48108C9.05756 8.69366 8.98569 8.87175 8.84194 9.01533C8.69819 9.15893 8.52007 9.23073 8.30759 9.23073H4.88454C4.62845 9.23073 4.41379 9.14411 4.24056 8.97086C4.06733 8.79762 3.98071 8.58296 3.98071 8.32688V4.90386C3.98071 4.69136 4.05261 4.51323 4.19641 4.36948C4.34023 4.22573 4.51843 4.15386 4.73101 4.15386C4.94361 4.15386 5.1217 4.22573 5.26529 4.36948C5.40887 4.51323 5.48066 4.69136 5.48066 4.90386V6.52311C6.29219 5.56542 7.26399 4.82216 8.39604 4.29331C9.52809 3.76446 10.723 3.50003 11.9806 3.50003C13.1606 3.50003 14.2658 3.72311 15.2964 4.16928C16.3269 4.61543 17.2255 5.22183 17.9921 5.98848C18.7588 6.75515 19.3652 7.65368 19.8114 8.68408C20.2575 9.71448 20.4806 10.8196 20.4806 11.9995C20.4806 13.1793 20.2575 14.2846 19.8114 15.3154C19.3652 16.3461 18.7588 17.2449 17.9921 18.0115C17.2255 18.7782 16.3269 19.3846 15.2964 19.8307C14.2658 20.2769 13.1606 20.5 11.9806 20.5Z"" fill=""#667085""/>
        </g></svg>"));
                // The label is SubMenuResource.WithdrawHistory.
                builder3.AddAttribute(26, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder4) => {
                    builder4.AddContent(27, global::BrideMex.Web.Infrastructure.Resources.SubMenuResource.WithdrawHistory);
                }));
                // Closes the third MudNavLink, which ends the nav menu's child content.
                builder3.CloseComponent();
            }));
            // Closes MudNavMenu, which ends SubMenu's child content.
            builder2.CloseComponent();
        }));
        // Closes the outer SubMenu opened at sequence 0, which balances the first Open call.
        builder.CloseComponent();
    }
}
