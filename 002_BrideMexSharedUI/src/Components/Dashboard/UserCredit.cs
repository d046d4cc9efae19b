/*
 * Builds the dashboard credit card from a DashboardInfoModel parameter through RenderTreeBuilder
 * calls with nested RenderFragment lambdas. The header holds a title and, when the
 * NOT_BUSINESS_USER authorization policy passes, a button that navigates to the buy-credit page.
 * Below it, a grid shows the user's number, labelled as a GPN or an Extension, and the balance in
 * the user's currency. When the base and user currencies differ, a help tooltip shows how the
 * base-currency balance converts through the exchange rate. Currency text is formatted with the
 * injected service's UserCulture.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dashboard;

public class UserCredit : ComponentBase
{
    /// <summary>
    /// Inline SVG markup passed as the MudIcon Icon value. It is rendered only inside the
    /// currency-conversion tooltip.
    /// </summary>
    private const string HelpIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M11.989 17.6153C12.2745 17.6153 12.5157 17.5168 12.7125 17.3196C12.9093 17.1224 13.0077 16.8811 13.0077 16.5956C13.0077 16.31 12.9091 16.0689 12.712 15.8721C12.5148 15.6753 12.2735 15.5769 11.9879 15.5769C11.7024 15.5769 11.4612 15.6755 11.2645 15.8726C11.0677 16.0698 10.9693 16.3111 10.9693 16.5967C10.9693 16.8822 11.0678 17.1234 11.265 17.3202C11.4621 17.5169 11.7035 17.6153 11.989 17.6153ZM12.0017 21.5C10.6877 21.5 9.45271 21.2506 8.29658 20.752C7.14043 20.2533 6.13475 19.5765 5.27953 18.7217C4.4243 17.8669 3.74724 16.8616 3.24836 15.706C2.74947 14.5504 2.50003 13.3156 2.50003 12.0017C2.50003 10.6877 2.74936 9.45268 3.24803 8.29655C3.7467 7.1404 4.42345 6.13472 5.27828 5.2795C6.13313 4.42427 7.13837 3.74721 8.29401 3.24833C9.44962 2.74944 10.6844 2.5 11.9983 2.5C13.3123 2.5 14.5473 2.74933 15.7034 3.248C16.8596 3.74667 17.8653 4.42342 18.7205 5.27825C19.5757 6.1331 20.2528 7.13834 20.7517 8.29398C21.2505 9.44959 21.5 10.6844 21.5 11.9983C21.5 13.3122 21.2506 14.5473 20.752 15.7034C20.2533 16.8596 19.5766 17.8652 18.7217 18.7205C17.8669 19.5757 16.8616 20.2527 15.706 20.7516C14.5504 21.2505 13.3156 21.5 12.0017 21.5ZM12 20C14.2333 20 16.125 19.225 17.675 17.675C19.225 16.125 20 14.2333 20 12C20 9.76664 19.225 7.87498 17.675 6.32498C16.125 4.77498 14.2333 3.99997 12 3.99997C9.76667 3.99997 7.87501 4.77498 6.32501 6.32498C4.77501 7.87498 4.00001 9.76664 4.00001 12C4.00001 14.2333 4.77501 16.125 6.32501 17.675C7.87501 19.225 9.76667 20 12 20ZM12.081 7.7192C12.5424 7.7192 12.9417 7.86444 13.2789 8.15493C13.616 8.44541 13.7846 8.80851 13.7846 9.24423C13.7846 9.61089 13.6769 9.93909 13.4616 10.2288C13.2462 10.5186 13 10.7885 12.7231 11.0385C12.3601 11.3605 12.0405 11.7147 11.7643 12.1011C11.4881 12.4875 11.3404 12.9179 11.3212 13.3923C11.3148 13.5743 11.3789 13.7269 11.5135 13.85C11.6481 13.973 11.8051 14.0346 11.9846 14.0346C12.1769 14.0346 12.3397 13.9705 12.4731 13.8423C12.6064 13.7141 12.6916 13.557 12.7288 13.3711C12.7955 13.0275 12.9375 12.7215 13.1548 12.4529C13.3721 12.1843 13.6075 11.9289 13.861 11.6867C14.2255 11.3314 14.5436 10.9441 14.8154 10.5247C15.0872 10.1052 15.2231 9.63738 15.2231 9.12115C15.2231 8.32885 14.9109 7.67789 14.2865 7.16827C13.6622 6.65866 12.9333 6.40385 12.1 6.40385C11.5051 6.40385 10.9442 6.53558 10.4173 6.79905C9.89041 7.0625 9.48016 7.44679 9.18656 7.95193C9.09554 8.10704 9.06632 8.27032 9.09891 8.44175C9.13149 8.61317 9.21946 8.74333 9.36283 8.83223C9.54531 8.93381 9.73271 8.9628 9.92501 8.9192C10.1173 8.87562 10.2808 8.76601 10.4154 8.59038C10.6179 8.32754 10.8631 8.11664 11.151 7.95768C11.4388 7.79869 11.7488 7.7192 12.081 7.7192Z\"/>\n    </svg>";

    [Parameter]
    public DashboardInfoModel DashboardInfo { get; set; } = new DashboardInfoModel();

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = null!;

    /// <summary>
    /// Every sequence number is a fixed literal because Blazor's diff matches frames across renders
    /// by these numbers. Each call site needs its own constant. Computing, reusing or reordering
    /// them would make updates match the wrong frames.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Elevation", 0);
        builder.AddComponentParameter(2, "Class", "user-credit rounded-12 pa-2");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardHeader>(4);
            card.AddAttribute(5, "CardHeaderContent", (RenderFragment)(header =>
            {
                header.OpenElement(6, "div");
                header.AddAttribute(7, "class", "d-sm-flex justify-space-between");
                header.OpenComponent<MudText>(8);
                header.AddComponentParameter(9, "Class", "typo__400--20 color-neutral--500 mb-3 mb-sm-0");
                header.AddAttribute(10, "ChildContent", (RenderFragment)(title => title.AddContent(11, UserCreditResource.Credit)));
                header.CloseComponent();
                header.AddMarkupContent(12, "\n                ");
                header.OpenComponent<AuthorizeView>(13);
                header.AddComponentParameter(14, "Policy", "NOT_BUSINESS_USER");
                // The AuthenticationState context is not used. No NotAuthorized content is given,
                // so users who fail the policy see nothing in the button's place.
                header.AddAttribute(15, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
                {
                    authorized.OpenComponent<MudButton>(16);
                    // The relative path is resolved against the app's base URI, not the current
                    // page, so the target does not depend on which page hosts this card.
                    authorized.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("financial/buy-credit")));
                    authorized.AddComponentParameter(18, "DropShadow", false);
                    authorized.AddComponentParameter(19, "Color", Color.Primary);
                    authorized.AddComponentParameter(20, "Variant", Variant.Filled);
                    authorized.AddComponentParameter(21, "Class", "user-credit__buy-credit-btn rounded-lg");
                    authorized.AddAttribute(22, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<MudText>(23);
                        button.AddAttribute(24, "ChildContent", (RenderFragment)(label => label.AddContent(25, UserCreditResource.BuyCredit)));
                        button.CloseComponent();
                    }));
                    authorized.CloseComponent();
                }));
                header.CloseComponent();
                header.CloseElement();
            }));
            card.CloseComponent();
            card.AddMarkupContent(26, "\n    ");
            card.OpenComponent<MudCardContent>(27);
            card.AddAttribute(28, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudGrid>(29);
                content.AddAttribute(30, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(31);
                    grid.AddComponentParameter(32, "xs", 4);
                    grid.AddAttribute(33, "ChildContent", (RenderFragment)(numberItem =>
                    {
                        numberItem.OpenComponent<MudText>(34);
                        numberItem.AddComponentParameter(35, "Class", "typo__400--14 color-neutral--500 mb-2");
                        // The label comes from comparing ExtractExtension's result with the raw
                        // Gpn. An unchanged value selects the GPN label, and any change selects
                        // the Extension label. The value text below calls the same method, so the
                        // label and the shown value come from one result.
                        numberItem.AddAttribute(36, "ChildContent", (RenderFragment)(label => label.AddContent(37,
                            StringUtil.ExtractExtension(DashboardInfo.Gpn) == DashboardInfo.Gpn ? UserCreditResource.Gpn : UserCreditResource.Extension)));
                        numberItem.CloseComponent();
                        numberItem.AddMarkupContent(38, "\n                ");
                        numberItem.OpenComponent<MudText>(39);
                        numberItem.AddComponentParameter(40, "Inline", true);
                        numberItem.AddComponentParameter(41, "Class", "user-credit__gpn ml-auto dashboard__typo-gpn--value");
                        numberItem.AddAttribute(42, "ChildContent", (RenderFragment)(value => value.AddContent(43, StringUtil.ExtractExtension(DashboardInfo.Gpn))));
                        numberItem.CloseComponent();
                    }));
                    grid.CloseComponent();
                    grid.AddMarkupContent(44, "\n            ");
                    grid.OpenComponent<MudItem>(45);
                    grid.AddComponentParameter(46, "xs", 8);
                    grid.AddComponentParameter(47, "Class", "d-flex justify-end");
                    grid.AddAttribute(48, "ChildContent", (RenderFragment)(balanceItem =>
                    {
                        balanceItem.OpenElement(49, "div");
                        balanceItem.OpenElement(50, "div");
                        balanceItem.AddAttribute(51, "class", "d-flex justify-end align-center gap-1");
                        balanceItem.OpenComponent<MudText>(52);
                        balanceItem.AddComponentParameter(53, "Class", "typo__400--14 color-neutral--500");
                        balanceItem.AddAttribute(54, "ChildContent", (RenderFragment)(label => label.AddContent(55, UserCreditResource.Balance)));
                        balanceItem.CloseComponent();
                        // The help tooltip is added inside the label row's flex div, before that
                        // div closes, so the icon sits beside the "Balance" label. When the
                        // currencies are equal, no tooltip, icon or conversion text is rendered.
                        if (DashboardInfo.BaseCurrency != DashboardInfo.UserCurrency)
                        {
                            balanceItem.OpenComponent<MudTooltip>(56);
                            balanceItem.AddComponentParameter(57, "Arrow", true);
                            balanceItem.AddComponentParameter(58, "Class", "base-tooltip help--tooltip");
                            balanceItem.AddComponentParameter(59, "Placement", Placement.Start);
                            balanceItem.AddAttribute(60, "ChildContent", (RenderFragment)(tooltip =>
                            {
                                tooltip.OpenComponent<MudIcon>(61);
                                tooltip.AddComponentParameter(62, "Icon", HelpIcon);
                                tooltip.AddComponentParameter(63, "Color", Color.Default);
                                tooltip.AddComponentParameter(64, "Class", "help--tooltip-icon");
                                tooltip.CloseComponent();
                            }));
                            balanceItem.AddAttribute(65, "TooltipContent", (RenderFragment)(tooltipContent =>
                            {
                                tooltipContent.OpenComponent<MudText>(66);
                                tooltipContent.AddComponentParameter(67, "Class", "typo__500--12 color-base--white");
                                // Builds a "base balance / rate = " line. The base balance is
                                // formatted with UserCulture, while the ":0.00" rate format uses
                                // the thread's current culture. For example, a rate of 17.456
                                // prints as 17.46. The line ends at the equals sign.
                                tooltipContent.AddAttribute(68, "ChildContent", (RenderFragment)(conversion => conversion.AddContent(69,
                                    $"{CurrencyUtil.ToFormattedString(DashboardInfo.BalanceBaseCurrency, DashboardInfo.BaseCurrency, BaseInfo.UserCulture, true)} / {DashboardInfo.ExchangeRate:0.00} = ")));
                                tooltipContent.CloseComponent();
                                tooltipContent.AddMarkupContent(70, "\n                                    ");
                                tooltipContent.OpenComponent<MudText>(71);
                                tooltipContent.AddComponentParameter(72, "Class", "typo__500--12 color-base--white");
                                tooltipContent.AddAttribute(73, "ChildContent", (RenderFragment)(help => help.AddContent(74,
                                    string.Format(UserCreditResource.CreditHelp, DashboardInfo.BaseCurrency, Math.Round(DashboardInfo.ExchangeRate, 2), DashboardInfo.BaseCurrency, DashboardInfo.UserCurrency))));
                                tooltipContent.CloseComponent();
                            }));
                            balanceItem.CloseComponent();
                        }

                        // Closes the flex row that holds the label and the optional tooltip. The
                        // balance text follows as a sibling inside the outer div.
                        balanceItem.CloseElement();
                        balanceItem.AddMarkupContent(75, "\n                    \n                    ");
                        balanceItem.OpenComponent<MudText>(76);
                        balanceItem.AddComponentParameter(77, "Inline", true);
                        balanceItem.AddComponentParameter(78, "Class", "ml-auto");
                        balanceItem.AddComponentParameter(79, "Color", Color.Primary);
                        balanceItem.AddAttribute(80, "ChildContent", (RenderFragment)(balance =>
                        {
                            balance.OpenElement(81, "div");
                            balance.AddAttribute(82, "Variant", "Variant.Text");
                            balance.AddAttribute(83, "Color", "Color.Primary");
                            balance.OpenElement(84, "span");
                            balance.AddAttribute(85, "class", "user-credit--balance dashboard__typo-balance--value mr-1");
                            // The shown balance uses the user-currency amount and code, with the
                            // same UserCulture and flag as the tooltip's base-currency text, so
                            // both figures follow one formatting style.
                            balance.AddContent(86, CurrencyUtil.ToFormattedString(DashboardInfo.BalanceUserCurrency, DashboardInfo.UserCurrency, BaseInfo.UserCulture, true));
                            balance.CloseElement();
                            balance.CloseElement();
                        }));
                        balanceItem.CloseComponent();
                        // Closes the outer div opened at the start of this item, which stacks the
                        // label row above the balance text within the right-aligned column.
                        balanceItem.CloseElement();
                    }));
                    grid.CloseComponent();
                }));
                content.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
