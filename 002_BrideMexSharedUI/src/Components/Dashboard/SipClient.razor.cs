/*
 * Renders a dashboard card for a phone's SIP client: a header, then either connection details or
 * an offline notice. The choice depends on whether UserSipClient is non-null and IsOnline. On the
 * online branch, a grid has three cells drawn by RenderQuality, RenderProvider and RenderDevice,
 * and each reads fields of UserSipClient when its fragment runs. GetQualityIcon and
 * GetPhoneTypeIcon turn model strings into SVG markup constants, or into null, in which case no
 * icon is drawn. The offline branch uses only constants and hard-coded text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dashboard;

public class SipClient : ComponentBase
{
    /// <summary>
    /// Holds path data without its opening "M" command, so each user writes "M" before it.
    /// ExcellentQualityIcon uses it alone, and NormalQualityIcon draws an extra subpath ahead of
    /// it, so any edit here changes both icons.
    /// </summary>
    private const string SignalTail = "5.04043 21.5C4.63731 21.5 4.35737 21.315 4.2006 20.9452C4.04384 20.5753 4.10775 20.248 4.39235 19.9634L19.6077 4.74815C19.8923 4.46354 20.2195 4.39961 20.5894 4.55638C20.9592 4.71316 21.1442 4.99311 21.1442 5.39623V20.593C21.1442 20.8528 21.0576 21.0689 20.8843 21.2413C20.7111 21.4138 20.4964 21.5 20.2403 21.5H5.04043Z";

    /// <summary>
    /// Quality icons are complete 24px SVG strings filled with currentColor, so they take the color
    /// of the surrounding text. MudIcon receives the whole string as its Icon parameter.
    /// </summary>
    private const string ExcellentQualityIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M" + SignalTail + "\" />\n    </svg>";

    /// <summary>
    /// Good and Poor write their tail path out inline instead of using SignalTail, so edits to
    /// SignalTail leave these two icons unchanged.
    /// </summary>
    private const string GoodQualityIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M14.6442 20H19.6442V6.83463L14.6442 11.8346V20ZM5.04043 21.5C4.63731 21.5 4.35737 21.315 4.2006 20.9452C4.04384 20.5753 4.10775 20.248 4.39235 19.9634L19.6077 4.74815C19.8923 4.46353 20.2195 4.39961 20.5894 4.55638C20.9592 4.71316 21.1442 4.99311 21.1442 5.39623V20.593C21.1442 20.8528 21.0576 21.0689 20.8843 21.2413C20.7111 21.4138 20.4964 21.5 20.2403 21.5H5.04043Z\" />\n    </svg>";

    private const string NormalQualityIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12.6442 20H19.6442V6.83463L12.6442 13.8346V20ZM" + SignalTail + "\" />\n    </svg>";

    private const string PoorQualityIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M9.6442 20H19.6442V6.83462L9.6442 16.8346V20ZM5.04043 21.5C4.63731 21.5 4.35737 21.315 4.2006 20.9452C4.04384 20.5753 4.10775 20.248 4.39235 19.9634L19.6077 4.74815C19.8923 4.46353 20.2195 4.39961 20.5894 4.55637C20.9592 4.71316 21.1442 4.99311 21.1442 5.39622V20.593C21.1442 20.8528 21.0576 21.0689 20.8843 21.2413C20.7111 21.4137 20.4964 21.5 20.2403 21.5H5.04043Z\" />\n    </svg>";

    /// <summary>
    /// Device icons are 16px SVG strings with no fill attribute, shown beside the phone model.
    /// </summary>
    private const string IPhoneIcon = "<svg style=\"width:16px;height:16px\" viewBox=\"0 0 50 50\">\n    <path d=\"M 44.527344 34.75 C 43.449219 37.144531 42.929688 38.214844 41.542969 40.328125 C 39.601563 43.28125 36.863281 46.96875 33.480469 46.992188 C 30.46875 47.019531 29.691406 45.027344 25.601563 45.0625 C 21.515625 45.082031 20.664063 47.03125 17.648438 47 C 14.261719 46.96875 11.671875 43.648438 9.730469 40.699219 C 4.300781 32.429688 3.726563 22.734375 7.082031 17.578125 C 9.457031 13.921875 13.210938 11.773438 16.738281 11.773438 C 20.332031 11.773438 22.589844 13.746094 25.558594 13.746094 C 28.441406 13.746094 30.195313 11.769531 34.351563 11.769531 C 37.492188 11.769531 40.8125 13.480469 43.1875 16.433594 C 35.421875 20.691406 36.683594 31.78125 44.527344 34.75 Z M 31.195313 8.46875 C 32.707031 6.527344 33.855469 3.789063 33.4375 1 C 30.972656 1.167969 28.089844 2.742188 26.40625 4.78125 C 24.878906 6.640625 23.613281 9.398438 24.105469 12.066406 C 26.796875 12.152344 29.582031 10.546875 31.195313 8.46875 Z\"/>\n    </svg>";

    private const string AndroidIcon = "<svg style=\"width:16px;height:16px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 7.5 1 C 7.372 1 7.2439844 1.0489844 7.1464844 1.1464844 C 6.9514844 1.3414844 6.9514844 1.6585156 7.1464844 1.8535156 L 8.4570312 3.1640625 C 6.9691108 4.2559188 6 6.0127547 6 8 L 18 8 C 18 6.0127547 17.030889 4.2559188 15.542969 3.1640625 L 16.853516 1.8535156 C 17.048516 1.6575156 17.048516 1.3424844 16.853516 1.1464844 C 16.658516 0.95148437 16.341484 0.95148438 16.146484 1.1464844 L 14.664062 2.6289062 C 13.860616 2.2295595 12.95819 2 12 2 C 11.04181 2 10.139384 2.2295595 9.3359375 2.6289062 L 7.8535156 1.1464844 C 7.7560156 1.0489844 7.628 1 7.5 1 z M 9 5 L 10 5 L 10 6 L 9 6 L 9 5 z M 14 5 L 15 5 L 15 6 L 14 6 L 14 5 z M 3 9 L 3 17 L 5 17 L 5 9 L 3 9 z M 6 9 L 6 17 C 6 17.552 6.448 18 7 18 L 8 18 L 8 23 L 11 23 L 11 18 L 13 18 L 13 23 L 16 23 L 16 18 L 17 18 C 17.552 18 18 17.552 18 17 L 18 9 L 6 9 z M 19 9 L 19 17 L 21 17 L 21 9 L 19 9 z\"/>\n    </svg>";

    /// <summary>
    /// The offline illustration sets its own explicit fill colors rather than currentColor. It is
    /// inserted as raw markup by RenderOfflineNotice.
    /// </summary>
    private const string OfflineImage = "<svg width=\"72\" height=\"80\" viewBox=\"0 0 72 80\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">\n        <circle cx=\"36\" cy=\"44\" r=\"36\" fill=\"#CAC4D0\"/>\n        <mask id=\"mask0_1281_56273\" style=\"mask-type:alpha\" maskUnits=\"userSpaceOnUse\" x=\"0\" y=\"-2\" width=\"72\" height=\"82\">\n        <path d=\"M0 -2H72V44C72 63.8822 55.8823 80 36 80C16.1178 80 0 63.8822 0 44V-2Z\" fill=\"#D9D9D9\"/>\n        </mask>\n        <g mask=\"url(#mask0_1281_56273)\">\n        <mask id=\"mask1_1281_56273\" style=\"mask-type:alpha\" maskUnits=\"userSpaceOnUse\" x=\"-12\" y=\"-6\" width=\"96\" height=\"96\">\n        <rect x=\"-12\" y=\"-6\" width=\"96\" height=\"96\" fill=\"#D9D9D9\"/>\n        </mask>\n        <g mask=\"url(#mask1_1281_56273)\">\n        <path d=\"M21.2998 84.2998V76.8998L29.2998 70.9998V48.9998L-5.7002 59.2998V50.0998L29.2998 29.4998V6.9998C29.2998 5.13314 29.9498 3.5498 31.2498 2.2498C32.5498 0.949805 34.1331 0.299805 35.9998 0.299805C37.8665 0.299805 39.4498 0.949805 40.7498 2.2498C42.0498 3.5498 42.6998 5.13314 42.6998 6.9998V29.4998L77.6998 50.0998V59.2998L42.6998 48.9998V70.9998L50.6998 76.8998V84.2998L35.9998 80.1998L21.2998 84.2998Z\" fill=\"#F5EEFA\"/>\n        </g>\n        </g>\n        </svg>";

    /// <summary>
    /// Defaults to an empty model so the card has something to render before a value is bound. A
    /// parent that passes null explicitly still gets the offline notice, because BuildRenderTree
    /// checks for null.
    /// </summary>
    [Parameter] 
    public SipClientModel UserSipClient { get; set; } = new SipClientModel();

    /// <summary>
    /// Matches the quality text exactly and case-sensitively against four labels. Any other value,
    /// including null or different casing, returns null, so RenderQuality skips the icon but still
    /// prints the raw text.
    /// </summary>
    private static string? GetQualityIcon(string? quality) => quality switch
    {
        "Excellent" => ExcellentQualityIcon,
        "Good" => GoodQualityIcon,
        "Normal" => NormalQualityIcon,
        "Poor" => PoorQualityIcon,
        _ => null
    };

    /// <summary>
    /// Uses the same pattern for phone type: two exact labels map to device icons, and anything
    /// else, null included, gives no icon in RenderDevice.
    /// </summary>
    private static string? GetPhoneTypeIcon(string? phoneType) => phoneType switch
    {
        "IPhone" => IPhoneIcon,
        "Android" => AndroidIcon,
        _ => null
    };

    /// <summary>
    /// Builds the card, its header and its content. Sequence numbers are literals that ascend
    /// within each builder so Blazor's diffing can line up frames between renders, and they should
    /// stay fixed when the tree is edited.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Class", "sip-client rounded-12 pa-6");
        // ChildContent is a RenderFragment lambda that runs when MudCard renders its content. The
        // online/offline branch inside it is therefore evaluated at that point, not while
        // BuildRenderTree runs.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardHeader>(4);
            card.AddComponentParameter(5, "Class", "pa-0");
            card.AddAttribute(6, "CardHeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudText>(7);
                header.AddComponentParameter(8, "Class", "typo__400--20 color-neutral--500");
                header.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(10, SipClientResource.PhoneStatus)));
                header.CloseComponent();
            }));
            card.CloseComponent();
            card.AddMarkupContent(11, "\n    ");
            card.OpenComponent<MudCardContent>(12);
            card.AddComponentParameter(13, "Class", "pa-0");
            card.AddAttribute(14, "ChildContent", (RenderFragment)(content =>
            {
                // A null model and an offline model both lead to the notice. Only a non-null model
                // with IsOnline true reaches RenderOnlineDetails, whose helpers then read
                // UserSipClient without further null checks.
                if (UserSipClient != null && UserSipClient.IsOnline)
                {
                    RenderOnlineDetails(content);
                }
                else
                {
                    RenderOfflineNotice(content);
                }
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out three cells. Quality and provider each take full width on extra-small screens and
    /// half width from the md breakpoint, and the device cell always spans all 12 columns. Each
    /// cell's content is a method group cast to RenderFragment, bound to this instance.
    /// </summary>
    private void RenderOnlineDetails(RenderTreeBuilder builder)
    {
        // Numbering starts at 0 again because this method writes into the content fragment's
        // builder, not the card's.
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Class", "my-1");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(3);
            grid.AddComponentParameter(4, "xs", 12);
            grid.AddComponentParameter(5, "md", 6);
            grid.AddAttribute(6, "ChildContent", (RenderFragment)RenderQuality);
            grid.CloseComponent();
            grid.AddMarkupContent(7, "\n                ");
            grid.OpenComponent<MudItem>(8);
            grid.AddComponentParameter(9, "xs", 12);
            grid.AddComponentParameter(10, "md", 6);
            grid.AddComponentParameter(11, "Class", "d-flex justify-end");
            grid.AddAttribute(12, "ChildContent", (RenderFragment)RenderProvider);
            grid.CloseComponent();
            grid.AddMarkupContent(13, "\n                ");
            grid.OpenComponent<MudItem>(14);
            grid.AddComponentParameter(15, "xs", 12);
            grid.AddAttribute(16, "ChildContent", (RenderFragment)RenderDevice);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Prints the Latency label, then a quality line with an optional icon, the quality text and
    /// the latency in parentheses. For example, Quality "Good" with SipClientLatencyMs 42 gives the
    /// Good icon, "Good", then "(42" followed by the Millisecond resource text and ")".
    /// </summary>
    private void RenderQuality(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Class", "typo__400--14 color-neutral--500 mb-1");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
            text.AddContent(3, SipClientResource.Latency)));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n                    ");
        builder.OpenComponent<MudText>(5);
        builder.AddComponentParameter(6, "Inline", true);
        builder.AddComponentParameter(7, "Class", "d-flex align-item typo__reg500--2");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(text =>
        {
            var icon = GetQualityIcon(UserSipClient.Quality);
            // A null icon skips only the MudIcon; the quality span is still rendered, and it is
            // empty when Quality is null.
            if (icon != null)
            {
                text.OpenComponent<MudIcon>(9);
                text.AddComponentParameter(10, "Icon", icon);
                text.CloseComponent();
            }

            text.OpenElement(11, "span");
            text.AddAttribute(12, "class", "sip-client--quality mx-1 color-neutral--900");
            text.AddContent(13, UserSipClient.Quality);
            text.CloseElement();
            text.AddMarkupContent(14, "\n                        ");
            text.OpenElement(15, "span");
            text.AddAttribute(16, "class", "sip-client--latency color-neutral--200");
            // The newline and indentation before "(" are HTML whitespace, which the browser
            // collapses to one space between the quality and the latency.
            text.AddMarkupContent(17, "\n                            (");
            text.AddContent(18, UserSipClient.SipClientLatencyMs);
            // The Millisecond text is appended directly after the number, with no separator of its
            // own.
            text.AddContent(19, SipClientResource.Millisecond);
            text.AddMarkupContent(20, ")\n                        ");
            text.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Stacks the provider label above a right-aligned row that holds a 22 by 15 flag image and the
    /// provider name, all inside one outer div.
    /// </summary>
    private void RenderProvider(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenComponent<MudText>(1);
        builder.AddComponentParameter(2, "Class", "typo__400--14 color-neutral--500 mb-2");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(text =>
            text.AddContent(4, SipClientResource.InternetServiceProvider)));
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\n                        ");
        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Inline", true);
        builder.AddComponentParameter(8, "Color", Color.Primary);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(text =>
        {
            text.OpenElement(10, "div");
            text.AddAttribute(11, "class", "d-flex align-center justify-end");
            text.OpenComponent<MudImage>(12);
            // The flag image source comes from CountryUtil.GetFlagByCode, given the model's
            // CountryCode.
            text.AddComponentParameter(13, "Src", CountryUtil.GetFlagByCode(UserSipClient.CountryCode));
            text.AddComponentParameter(14, "Width", (int?)22);
            text.AddComponentParameter(15, "Height", (int?)15);
            text.AddComponentParameter(16, "Class", "mr-2");
            // Cover makes the flag fill its fixed box, cropping it if needed.
            text.AddComponentParameter(17, "ObjectFit", ObjectFit.Cover);
            text.CloseComponent();
            text.AddMarkupContent(18, "\n                                ");
            text.OpenComponent<MudText>(19);
            text.AddComponentParameter(20, "Class", "sip-client--isp typo__400--14 color-neutral--900");
            text.AddAttribute(21, "ChildContent", (RenderFragment)(isp =>
                isp.AddContent(22, UserSipClient.InternetServiceProvider)));
            text.CloseComponent();
            text.CloseElement();
        }));
        builder.CloseComponent();
        // The div opened first is closed only after the outer MudText, so the label and the flag
        // row sit in one block inside the right-aligned cell.
        builder.CloseElement();
    }

    /// <summary>
    /// Draws an outlined paper holding a two-cell grid, each cell sized sm=6. The left cell shows
    /// an optional phone-type icon and then PhoneModel; the right cell shows SipClientIpAddress
    /// aligned to the end.
    /// </summary>
    private void RenderDevice(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Outlined", true);
        builder.AddComponentParameter(3, "Class", "pa-2 rounded-lg");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(5);
            paper.AddAttribute(6, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(7);
                grid.AddComponentParameter(8, "sm", 6);
                grid.AddComponentParameter(9, "Class", "d-flex justify-start");
                grid.AddAttribute(10, "ChildContent", (RenderFragment)(item =>
                {
                    // A null or unrecognised PhoneType skips the icon, leaving the model text
                    // first in the cell.
                    var icon = GetPhoneTypeIcon(UserSipClient.PhoneType);
                    if (icon != null)
                    {
                        item.OpenComponent<MudIcon>(11);
                        item.AddComponentParameter(12, "Icon", icon);
                        item.AddComponentParameter(13, "Class", "mr-2");
                        item.CloseComponent();
                    }

                    item.OpenComponent<MudText>(14);
                    item.AddComponentParameter(15, "Inline", true);
                    item.AddComponentParameter(16, "Class", "d-flex justify-start typo__reg500--2 color-neutral--600");
                    item.AddAttribute(17, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(18, UserSipClient.PhoneModel)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(19, "\n                            ");
                grid.OpenComponent<MudItem>(20);
                grid.AddComponentParameter(21, "sm", 6);
                grid.AddAttribute(22, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(23);
                    item.AddComponentParameter(24, "Inline", true);
                    item.AddComponentParameter(25, "Class", "sip-client--ip d-flex justify-end typo__reg500--2 color-neutral--600");
                    item.AddAttribute(26, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(27, UserSipClient.SipClientIpAddress)));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Static because it reads no instance state: it renders only the illustration and fixed text
    /// with two links. Wrapping the SVG in MarkupString makes Blazor insert it as raw markup rather
    /// than encoding it as text.
    /// </summary>
    private static void RenderOfflineNotice(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sip-client--img d-flex justify-center");
        builder.AddContent(2, new MarkupString(OfflineImage));
        builder.CloseElement();
        builder.OpenComponent<MudText>(3);
        builder.AddComponentParameter(4, "Align", Align.Center);
        builder.AddComponentParameter(5, "Class", "sip-client--desc mt-1 typo__400--14 typo-body2");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
        {
            // The text runs around the links carry their own newlines and indentation, which
            // collapse to single spaces in the browser and separate the words from the link text.
            text.AddMarkupContent(7, "\n                Your phone is offline. You can download the app for\n                ");
            text.OpenComponent<MudLink>(8);
            text.AddComponentParameter(9, "Color", Color.Primary);
            text.AddComponentParameter(10, "Href", "#");
            text.AddAttribute(11, "ChildContent", (RenderFragment)(link => link.AddContent(12, "iOS")));
            text.CloseComponent();
            text.AddMarkupContent(13, "\n                and\n                ");
            text.OpenComponent<MudLink>(14);
            text.AddComponentParameter(15, "Color", Color.Primary);
            text.AddComponentParameter(16, "Href", "#");
            text.AddAttribute(17, "ChildContent", (RenderFragment)(link => link.AddContent(18, "Android")));
            text.CloseComponent();
            text.AddMarkupContent(19, "\n                in the side menu below if you haven't already.\n            ");
        }));
        builder.CloseComponent();
    }
}
