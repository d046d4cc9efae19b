/*
 * Renders a price card for one virtual phone number: a header with the country flag, the formatted
 * number and a month-period menu, then a divider, then either a one-line price summary or a
 * detailed breakdown grid. The render tree is built by hand in BuildRenderTree, and both the menu
 * and the toggle button route their clicks back into this component. Choosing a period runs
 * OnChangePeriod, which updates Period and hands the parent a request carrying the number's DidId
 * and the chosen month. ShowDetail is local state changed only by the toggle button and decides
 * which price layout is drawn. Only the monthly lines multiply MonthlyFee by a period; SetupFee
 * and TotalPrice are shown exactly as PriceInfo supplies them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.VirtualNumber;

public class VirtualNumberPriceInfoDetail : ComponentBase
{
    /// <summary>
    /// Holds bare path elements with no outer svg element, unlike the two icons below; it is passed
    /// as the menu's EndIcon.
    /// </summary>
    private const string PeriodMenuIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M7.41 8.59L12 13.17l4.59-4.58L18 10l-6 6-6-6 1.41-1.41z\"/>";

    /// <summary>
    /// Full svg markup passed as the toggle's Icon. CollapseIcon is its ToggledIcon, so which of
    /// the two appears follows ShowDetail.
    /// </summary>
    private const string ExpandIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M11.3769 14.0211L9.14235 11.7865C8.85773 11.5019 8.79331 11.1747 8.94908 10.8048C9.10484 10.4349 9.38528 10.25 9.7904 10.25H14.2288C14.6339 10.25 14.9144 10.4349 15.0702 10.8048C15.2259 11.1747 15.1615 11.5019 14.8769 11.7865L12.6423 14.0211C12.5487 14.1147 12.45 14.1833 12.3462 14.2269C12.2423 14.2705 12.1301 14.2922 12.0096 14.2922C11.8891 14.2922 11.7769 14.2705 11.6731 14.2269C11.5692 14.1833 11.4705 14.1147 11.3769 14.0211Z\" />\n    </svg>";

    private const string CollapseIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M9.7904 13.75C9.38528 13.75 9.10484 13.565 8.94908 13.1952C8.79331 12.8253 8.85773 12.498 9.14235 12.2134L11.3769 9.97885C11.4705 9.88525 11.5692 9.81666 11.6731 9.77308C11.7769 9.72949 11.8891 9.7077 12.0096 9.7077C12.1301 9.7077 12.2423 9.72949 12.3462 9.77308C12.45 9.81666 12.5487 9.88525 12.6423 9.97885L14.8769 12.2134C15.1615 12.498 15.2259 12.8253 15.0702 13.1952C14.9144 13.565 14.6339 13.75 14.2288 13.75H9.7904Z\" />\n    </svg>";

    /// <summary>
    /// Number of months currently shown. It drives the menu label, the detailed monthly
    /// multiplication and the summary line. OnChangePeriod writes it locally, but Blazor reassigns
    /// parameters whenever the parent re-renders, so the parent must track the new month or the old
    /// value returns.
    /// </summary>
    [Parameter]
    public int Period { get; set; }

    /// <summary>
    /// Carries a request DTO holding DidId and Month rather than the int Period itself. Its target
    /// is whatever handler the parent supplied; nothing here awaits or inspects the result.
    /// </summary>
    [Parameter]
    public EventCallback<DidNumberPriceInfoRequestItemDto> PeriodChanged { get; set; }

    /// <summary>
    /// Defaults to an empty instance so the first render can read Country, PhoneNumber, fees and
    /// Currency before the parent supplies data. An explicit null from the parent would replace
    /// this default.
    /// </summary>
    [Parameter]
    public DidNumberPriceItemDto PriceInfo { get; set; } = new();

    /// <summary>
    /// Fixed month choices, rendered as menu items in this order. A Period value outside this list
    /// still shows in the label but has no matching item.
    /// </summary>
    private List<int> Periods { get; set; } = new() { 3, 6, 12 };
    /// <summary>
    /// Starts false, so the compact summary line is drawn first. Only the toggle button's callback
    /// changes it.
    /// </summary>
    protected bool ShowDetail { get; set; }

    /// <summary>
    /// Only UserCulture is read from this service, as the culture argument to every CurrencyUtil
    /// call.
    /// </summary>
    [Inject] private IBaseInfoServices BaseInfo { get; set; }

    /// <summary>
    /// Example: picking the 6-month item sets Period to 6 and raises PeriodChanged with Month = 6
    /// and the current PriceInfo.DidId. The click callback is created with this component as
    /// receiver, so Blazor re-renders it afterwards and the label shows 6 even before the parent
    /// answers.
    /// </summary>
    protected void OnChangePeriod(int month)
    {
        Period = month;
        var request = new DidNumberPriceInfoRequestItemDto()
        {
            DidId = PriceInfo.DidId,
            Month = month
        };
        PeriodChanged.InvokeAsync(request);
    }

    /// <summary>
    /// Sequence numbers are fixed literals, one per source position, so the renderer's diff can
    /// match frames between renders. Keep them constant and unique per position when editing;
    /// computing them or reusing one elsewhere breaks that matching.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "rounded-12 mb-3 virtual-number__detail-paper pa-0");
        builder.AddComponentParameter(2, "Elevation", 0);
        // Each ChildContent is a RenderFragment lambda. Its parameter (paper, menu, item, grid,
        // row, text) is the builder for that nested content and must be used only inside the
        // lambda.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            // Header: flag, number and period selection
            paper.OpenElement(4, "div");
            paper.AddAttribute(5, "class", "d-flex justify-space-between gap-10 align-center pa-6 virtual-number__detail-header");
            paper.OpenElement(6, "div");
            paper.OpenComponent<MudImage>(7);
            // The flag image comes from the country code and the number text from PhoneUtil
            // formatting, both taken from PriceInfo on every render.
            paper.AddComponentParameter(8, "Src", CountryUtil.GetFlagByCode(PriceInfo.Country));
            paper.AddComponentParameter(9, "Width", (int?)22);
            paper.AddComponentParameter(10, "Height", (int?)15);
            paper.AddComponentParameter(11, "Class", "mr-2 rounded");
            paper.AddComponentParameter(12, "ObjectFit", ObjectFit.Cover);
            paper.CloseComponent();
            paper.AddMarkupContent(13, "\n");
            paper.OpenComponent<MudText>(14);
            paper.AddComponentParameter(15, "Inline", true);
            paper.AddComponentParameter(16, "Class", "virtual-number__detail-number");
            paper.AddAttribute(17, "ChildContent", (RenderFragment)(number =>
                number.AddContent(18, PhoneUtil.ToPhoneNumberFormat(PriceInfo.PhoneNumber))));
            paper.CloseComponent();
            paper.CloseElement();
            paper.AddMarkupContent(19, "\n");

            paper.OpenComponent<MudMenu>(20);
            // The label combines the current Period with the localized months text, so it changes
            // as soon as Period changes.
            paper.AddComponentParameter(21, "Label", $"{Period} {VirtualNumberResource.Months}");
            paper.AddComponentParameter(22, "Class", "virtual-number__period-selection-menu");
            paper.AddComponentParameter(23, "EndIcon", PeriodMenuIcon);
            paper.AddAttribute(24, "ChildContent", (RenderFragment)(menu =>
            {
                // Each iteration has its own period variable, so each item's click lambda captures
                // its own value (3, 6 or 12) and not the last one. The same sequence numbers
                // repeat per iteration, which is fine because every item sits in its own component
                // frame.
                foreach (var period in Periods)
                {
                    menu.OpenComponent<MudMenuItem>(25);
                    menu.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChangePeriod(period)));
                    menu.AddAttribute(28, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenElement(29, "div");
                        item.AddAttribute(30, "class", "d-flex justify-space-between gap-2");
                        item.OpenComponent<MudText>(31);
                        item.AddComponentParameter(32, "Class", "virtual-number__period-selection-text typo__500--14 color-neutral--700");
                        item.AddAttribute(33, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(34, $"{period} {VirtualNumberResource.Months}")));
                        item.CloseComponent();
                        item.AddMarkupContent(35, "\n");
                        item.OpenComponent<MudText>(36);
                        item.AddComponentParameter(37, "Class", "typo__400--12 color-neutral--500");
                        // Each item previews MonthlyFee × period with no setup fee. Example:
                        // MonthlyFee 2.50 and period 6 give 15.00 formatted in PriceInfo.Currency.
                        // This call passes false as the last CurrencyUtil argument, while the
                        // amounts in the card body pass true.
                        item.AddAttribute(38, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(39, CurrencyUtil.ToFormattedString(PriceInfo.MonthlyFee * period, PriceInfo.Currency, BaseInfo.UserCulture, false))));
                        item.CloseComponent();
                        item.CloseElement();
                    }));
                    menu.CloseComponent();
                }
            }));
            paper.CloseComponent();
            paper.CloseElement();
            paper.AddMarkupContent(40, "\n");

            paper.OpenComponent<MudDivider>(41);
            paper.AddComponentParameter(42, "Class", "virtual-number__detail-line");
            paper.CloseComponent();
            paper.AddMarkupContent(43, "\n");

            // Price summary or detailed breakdown
            paper.OpenElement(44, "div");
            paper.AddAttribute(45, "class", "d-flex justify-space-between align-start px-6 py-2");
            paper.OpenElement(46, "div");
            paper.AddAttribute(47, "class", "virtual-number__detail-list");
            // The two branches use separate sequence ranges (48–113 for the detail grid, 114–166
            // for the summary), so switching ShowDetail replaces one layout with the other instead
            // of patching frames across them.
            if (ShowDetail)
            {
                paper.OpenComponent<MudGrid>(48);
                paper.AddComponentParameter(49, "Class", "pr-10 pb-6 pt-3");
                paper.AddAttribute(50, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(51);
                    grid.AddComponentParameter(52, "xs", 12);
                    grid.AddComponentParameter(53, "Class", "py-1");
                    grid.AddAttribute(54, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenElement(55, "div");
                        row.AddAttribute(56, "class", "d-flex justify-space-between");
                        row.OpenComponent<MudText>(57);
                        row.AddComponentParameter(58, "Inline", true);
                        row.AddComponentParameter(59, "Class", "typo__400--14 color-neutral--500");
                        row.AddAttribute(60, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(61, VirtualNumberResource.MonthlyFee)));
                        row.CloseComponent();
                        row.AddMarkupContent(62, "\n");
                        row.OpenElement(63, "div");
                        row.OpenComponent<MudText>(64);
                        row.AddComponentParameter(65, "Inline", true);
                        row.AddComponentParameter(66, "Class", "typo__400--14 color-neutral--400");
                        // Shows the multiplication leading to the monthly subtotal. Example:
                        // Period 3 and MonthlyFee 10 render "3 x 10.00 = " here and 30.00 in the
                        // next text (formatting depends on CurrencyUtil and culture).
                        row.AddAttribute(67, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(68, $"{Period} x {CurrencyUtil.ToFormattedString(PriceInfo.MonthlyFee, PriceInfo.Currency, BaseInfo.UserCulture, false)} = ")));
                        row.CloseComponent();
                        row.AddMarkupContent(69, "\n");
                        row.OpenComponent<MudText>(70);
                        row.AddComponentParameter(71, "Inline", true);
                        row.AddComponentParameter(72, "Class", "typo__400--14 color-neutral--900");
                        // Uses the component's Period, not a loop value, so it matches the menu
                        // label and updates with it.
                        row.AddAttribute(73, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(74, CurrencyUtil.ToFormattedString(PriceInfo.MonthlyFee * Period, PriceInfo.Currency, BaseInfo.UserCulture, true))));
                        row.CloseComponent();
                        row.CloseElement();
                        row.CloseElement();
                    }));
                    grid.CloseComponent();
                    grid.AddMarkupContent(75, "\n");

                    grid.OpenComponent<MudItem>(76);
                    grid.AddComponentParameter(77, "xs", 12);
                    grid.AddComponentParameter(78, "Class", "py-1");
                    grid.AddAttribute(79, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenElement(80, "div");
                        row.AddAttribute(81, "class", "d-flex justify-space-between");
                        row.OpenComponent<MudText>(82);
                        row.AddComponentParameter(83, "Inline", true);
                        row.AddComponentParameter(84, "Class", "typo__400--14 color-neutral--500");
                        row.AddAttribute(85, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(86, VirtualNumberResource.SetupFee)));
                        row.CloseComponent();
                        row.AddMarkupContent(87, "\n");
                        row.OpenComponent<MudText>(88);
                        row.AddComponentParameter(89, "Inline", true);
                        row.AddComponentParameter(90, "Class", "typo__400--14 color-neutral--900");
                        // The setup fee is shown once and is not scaled by Period.
                        row.AddAttribute(91, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(92, CurrencyUtil.ToFormattedString(PriceInfo.SetupFee, PriceInfo.Currency, BaseInfo.UserCulture, true))));
                        row.CloseComponent();
                        row.CloseElement();
                    }));
                    grid.CloseComponent();
                    grid.AddMarkupContent(93, "\n");

                    grid.OpenComponent<MudDivider>(94);
                    grid.AddComponentParameter(95, "Class", "my-2 virtual-number__detail-line");
                    grid.CloseComponent();
                    grid.AddMarkupContent(96, "\n");

                    grid.OpenComponent<MudItem>(97);
                    grid.AddComponentParameter(98, "xs", 12);
                    grid.AddComponentParameter(99, "Class", "py-1");
                    grid.AddAttribute(100, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenElement(101, "div");
                        row.AddAttribute(102, "class", "d-flex justify-space-between");
                        row.OpenComponent<MudText>(103);
                        row.AddComponentParameter(104, "Inline", true);
                        row.AddComponentParameter(105, "Class", "typo__400--14 color-neutral--500");
                        row.AddAttribute(106, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(107, VirtualNumberResource.Total)));
                        row.CloseComponent();
                        row.AddMarkupContent(108, "\n");
                        row.OpenComponent<MudText>(109);
                        row.AddComponentParameter(110, "Inline", true);
                        row.AddComponentParameter(111, "Class", "typo__400--14 color-neutral--900");
                        // TotalPrice is read from PriceInfo, not computed here as MonthlyFee ×
                        // Period + SetupFee. After a period change it keeps the old figure until
                        // the parent supplies a new PriceInfo, while the monthly row above already
                        // uses the new Period.
                        row.AddAttribute(112, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(113, CurrencyUtil.ToFormattedString(PriceInfo.TotalPrice, PriceInfo.Currency, BaseInfo.UserCulture, true))));
                        row.CloseComponent();
                        row.CloseElement();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }
            else
            {
                // The summary is a run of inline texts reading Period, months text, "x", monthly
                // fee, "+", setup fee, "=", total and the total label. It uses the same PriceInfo
                // values as the grid, so both layouts show the same figures.
                paper.OpenComponent<MudText>(114);
                paper.AddComponentParameter(115, "Inline", true);
                paper.AddComponentParameter(116, "Class", "typo__400--14 color-neutral--900");
                // Period is added as an int and rendered as plain text with no currency
                // formatting.
                paper.AddAttribute(117, "ChildContent", (RenderFragment)(text => text.AddContent(118, Period)));
                paper.CloseComponent();
                paper.AddMarkupContent(119, "\n");

                paper.OpenComponent<MudText>(120);
                paper.AddComponentParameter(121, "Inline", true);
                paper.AddComponentParameter(122, "Class", "typo__400--14 color-neutral--400");
                paper.AddAttribute(123, "ChildContent", (RenderFragment)(text => text.AddContent(124, VirtualNumberResource.Months)));
                paper.CloseComponent();
                paper.AddMarkupContent(125, "\n");

                paper.OpenComponent<MudText>(126);
                paper.AddComponentParameter(127, "Inline", true);
                paper.AddComponentParameter(128, "Class", "typo__400--14 color-neutral--400");
                paper.AddAttribute(129, "ChildContent", (RenderFragment)(text => text.AddContent(130, "x")));
                paper.CloseComponent();
                paper.AddMarkupContent(131, "\n");

                paper.OpenComponent<MudText>(132);
                paper.AddComponentParameter(133, "Inline", true);
                paper.AddComponentParameter(134, "Class", "typo__400--14 color-neutral--900");
                paper.AddAttribute(135, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(136, CurrencyUtil.ToFormattedString(PriceInfo.MonthlyFee, PriceInfo.Currency, BaseInfo.UserCulture, true))));
                paper.CloseComponent();
                paper.AddMarkupContent(137, "\n");

                paper.OpenComponent<MudText>(138);
                paper.AddComponentParameter(139, "Inline", true);
                paper.AddComponentParameter(140, "Class", "typo__400--14 color-neutral--400");
                paper.AddAttribute(141, "ChildContent", (RenderFragment)(text => text.AddContent(142, "+")));
                paper.CloseComponent();
                paper.AddMarkupContent(143, "\n");

                paper.OpenComponent<MudText>(144);
                paper.AddComponentParameter(145, "Inline", true);
                paper.AddComponentParameter(146, "Class", "typo__400--14 color-neutral--900");
                paper.AddAttribute(147, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(148, CurrencyUtil.ToFormattedString(PriceInfo.SetupFee, PriceInfo.Currency, BaseInfo.UserCulture, true))));
                paper.CloseComponent();
                paper.AddMarkupContent(149, "\n");

                paper.OpenComponent<MudText>(150);
                paper.AddComponentParameter(151, "Inline", true);
                paper.AddComponentParameter(152, "Class", "typo__400--14 color-neutral--400");
                paper.AddAttribute(153, "ChildContent", (RenderFragment)(text => text.AddContent(154, "=")));
                paper.CloseComponent();
                paper.AddMarkupContent(155, "\n");

                paper.OpenComponent<MudText>(156);
                paper.AddComponentParameter(157, "Inline", true);
                paper.AddComponentParameter(158, "Class", "typo__400--14 color-neutral--900");
                paper.AddAttribute(159, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(160, CurrencyUtil.ToFormattedString(PriceInfo.TotalPrice, PriceInfo.Currency, BaseInfo.UserCulture, true))));
                paper.CloseComponent();
                paper.AddMarkupContent(161, "\n");

                paper.OpenComponent<MudText>(162);
                paper.AddComponentParameter(163, "Inline", true);
                paper.AddComponentParameter(164, "Class", "typo__400--14 color-neutral--400");
                paper.AddAttribute(165, "ChildContent", (RenderFragment)(text => text.AddContent(166, VirtualNumberResource.Total)));
                paper.CloseComponent();
            }
            paper.CloseElement();
            paper.AddMarkupContent(167, "\n");

            paper.OpenElement(168, "div");
            // Toggled is bound to ShowDetail, and ToggledChanged writes the new value back.
            // Because that callback's receiver is this component, it re-renders and switches price
            // branches. Both sizes are Small so the button keeps its size when toggled.
            paper.OpenComponent<MudToggleIconButton>(169);
            paper.AddComponentParameter(170, "Class", "virtual-number__detail-btn");
            paper.AddComponentParameter(171, "Size", Size.Small);
            paper.AddComponentParameter(172, "ToggledSize", Size.Small);
            paper.AddComponentParameter(173, "Icon", ExpandIcon);
            paper.AddComponentParameter(174, "ToggledIcon", CollapseIcon);
            paper.AddComponentParameter(175, "Toggled", ShowDetail);
            paper.AddComponentParameter(176, "ToggledChanged", EventCallback.Factory.Create<bool>(this, (bool value) => ShowDetail = value));
            paper.CloseComponent();
            paper.CloseElement();
            paper.CloseElement();
        }));
        builder.CloseComponent();
    }
}
