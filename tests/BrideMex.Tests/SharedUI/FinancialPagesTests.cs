/*
 * Tests the financial pages, the referral withdrawal, and three business onboarding steps,
 * rendered with bunit. The pages get their data from the fake services registered in the
 * constructor. Most tests wait until fake data appears in the markup and only then act. They then
 * check either where navigation ends up or whether a button carries the disabled attribute. The
 * onboarding steps are given their data and callbacks directly as parameters. MudBlazor dialogs
 * and popovers render inside their provider components, so a test renders the provider as well
 * when it needs to find those elements.
 */
using Bunit;
using Bunit.TestDoubles;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.BusinessOnboarding;
using BrideMex.SharedUI.Components.Business.Steps;
using BrideMex.SharedUI.Components.Business.Steps.InviteUser;
using BrideMex.SharedUI.Pages.Financial;
using BrideMex.SharedUI.Shared.Services;
using BrideMex.SharedUI.Utilities;
using BrideMex.Shared.FakeInfrastructure.FakeServices;
using BrideMex.Shared.FakeInfrastructure.FakeServices.Business;
using BrideMex.Shared.FakeInfrastructure.FakeServices.Web;
using BrideMex.Web.FakeInfrastructure.FakeServices;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Services;
using BrideMex.Web.Infrastructure.Stores.Profile;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;

namespace BrideMex.Tests.SharedUI;

/// <summary>The financial pages, the referral withdrawal, the business subdomain and the invited users charged for, over 003's fake backend.</summary>
public class FinancialPagesTests : TestContext
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Each page's injected services are registered here. Fluxor scans the assembly that holds
    /// ProfileState so that its states and reducers are found.
    /// </summary>
    public FinancialPagesTests()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMudServices();
        Services.AddFluxor(o => o.ScanAssemblies(typeof(ProfileState).Assembly));
        Services.AddScoped<IAdminChatService, AdminChatService>();
        Services.AddScoped<IWebSipService, FakeWebSipService>();
        Services.AddScoped<IBaseInfoServices, BaseInfoServices>();
        Services.AddTransient<ToastUtil>();
        Services.AddScoped<IVoucherService, FakeVoucherService>();
        Services.AddScoped<IPaymentProcessService, FakePaymentProcessService>();
        Services.AddScoped<IPaymentMethodsService, FakePaymentMethodsService>();
        Services.AddScoped<IAccountsService, FakeAccountsService>();
        Services.AddScoped<IWebUserInfoService, FakeWebUserInfoService>();
        Services.AddScoped<IInvitationCodesService, FakeInvitationCodesService>();
        Services.AddScoped<ICommissionService, FakeCommissionService>();
    }

    [Fact]
    public void Voucher_EmptyCodeSendsNothing_GoodCodeTopsUp()
    {
        var cut = RenderComponent<TopupVoucher>();
        // The voucher code from the fake data shows up once loading has finished; the test waits
        // for it before clicking anything.
        cut.WaitForAssertion(() => Assert.Contains("VCH-0001", cut.Markup), Wait);

        cut.Find(".topup-voucher__submit-btn").Click();
        // Submitting with an empty code is expected to show no progress bar and no alert, meaning
        // no request starts.
        Assert.Empty(cut.FindAll(".mud-progress-linear"));
        Assert.Empty(cut.FindAll(".mud-alert, .success, .error"));

        cut.Find(".topup-voucher__code input").Change("123456");
        cut.Find(".topup-voucher__submit-btn").Click();
        cut.WaitForAssertion(() => Assert.Contains(TopupVoucherResource.SuccessTitle, cut.Markup), Wait);
    }

    [Fact]
    public void PurchaseHistory_ListsThePurchasesAndOpensOnesDetails()
    {
        // The detail dialog renders inside this provider and not inside the page, so its markup is
        // read from here.
        var dialogs = RenderComponent<MudDialogProvider>();
        var cut = RenderComponent<PurchaseHistory>();
        // The fake history has two purchases, and the test waits until both rows are present.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".purchase-history__table tbody tr").Count), Wait);
        Assert.Contains("TRX-1001", cut.Markup);

        cut.Find(".purchase-history__table tbody tr").Click();
        dialogs.WaitForAssertion(() => Assert.Contains("REF-1002", dialogs.Markup), Wait);
        Assert.Contains(PurchaseHistoryResource.BalanceAfter, dialogs.Markup);
    }

    [Fact]
    public void BuyCredit_PaysTheChosenMethodAndAmountAndGoesToTheCheckout()
    {
        var nav = Services.GetRequiredService<FakeNavigationManager>();
        var cut = RenderComponent<BuyCredit>();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("input[type=radio]").Count), Wait);

        // This picks the second of the two payment methods and the third offered amount, which
        // together lead to the checkout.
        cut.FindAll("input[type=radio]")[1].Click();
        cut.FindAll(".payment-method__offered-amount")[2].Click();
        cut.Find(".buy-credit__pay-btn").Click();
        // The fake checkout is expected to end with navigation to a URI ending in "/dashboard".
        cut.WaitForAssertion(() => Assert.EndsWith("/dashboard", nav.Uri), Wait);
    }

    [Fact]
    public void BuyCredit_KeepsTheTypedAmountAndRefusesOneOutOfRange()
    {
        var cut = RenderComponent<BuyCredit>();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("input[type=radio]").Count), Wait);
        cut.FindAll("input[type=radio]")[0].Click();

        // 2000 is expected to be above the allowed range and 42 within it; the button's disabled
        // attribute shows which was accepted.
        cut.Find(".payment-method__amount input").Input("2000");
        Assert.True(cut.Find(".buy-credit__pay-btn").HasAttribute("disabled"));

        cut.Find(".payment-method__amount input").Input("42");
        Assert.False(cut.Find(".buy-credit__pay-btn").HasAttribute("disabled"));
    }

    [Fact]
    public void Withdraw_BetweenTheMinimumAndTheBalanceOnly()
    {
        var cut = RenderComponent<BrideMex.SharedUI.Pages.Referral.Rewards>();
        // The test waits for "10001" from the fake rewards data before opening the withdrawal
        // form.
        cut.WaitForAssertion(() => Assert.Contains("10001", cut.Markup), Wait);
        cut.Find(".rewards button").Click();
        // A wallet address is entered first, so the button's state below depends only on the
        // amount.
        cut.Find(".withdraw__wallet-address-text input").Change("WALLET");

        // 50 is expected to be below the minimum and 600 above the balance; 150 falls between the
        // two and is accepted.
        foreach (var (amount, refused) in new[] { ("50", true), ("600", true), ("150", false) })
        {
            cut.Find(".withdraw__amount-text input").Input(amount);
            Assert.Equal(refused, cut.Find(".withdraw__submit--btn").HasAttribute("disabled"));
        }
    }

    [Fact]
    public void Subdomain_NextOnlyForAFreeFilledSubdomain()
    {
        IBusinessUserService users = new FakeBusinessUserService();
        RenderComponent<MudPopoverProvider>();
        // The availability check and the extension-range lookup come from the fake business
        // services, so their results decide whether a subdomain counts as free.
        var cut = RenderComponent<SelectSubdomain>(p => p
            .Add(s => s.SubdomainInformationData, new SubdomainInformation { RangeExtensionDigit = "3", RangeExtension = "101~199", BusinessOwnerExtension = 150 })
            .Add(s => s.IsAvailableSubdomain, new FakeBusinessService().IsAvailableSubdomainAsync)
            .Add(s => s.GetBusinessExtensionRanges, users.GetBusinessExtensionRangesAsync));

        // "acme" is expected to be reported as taken and the empty string refused, while
        // "subdomain1" lets Next through.
        foreach (var (subdomain, refused) in new[] { ("subdomain1", false), ("", true), ("acme", true) })
        {
            cut.Find(".onboarding-subdomain__input input").Input(subdomain);
            Assert.Equal(refused, cut.Find(".onboarding__next-btn").HasAttribute("disabled"));
        }
    }

    [Fact]
    public void CompanyInformation_NextOnceACountryIsPickedLast_AndNotOnceItIsRemoved()
    {
        var popovers = RenderComponent<MudPopoverProvider>();
        var company = new Account.Domain.Models.BusinessOnboarding.CompanyInformation { CompanyName = "Acme", RegistrationNumber = "R-1", SalesTaxNumber = "T-1" };
        var cut = RenderComponent<BrideMex.SharedUI.Components.Business.Steps.CompanyInformation>(p => p
            .Add(s => s.CompanyInformationData, company)
            .Add(s => s.CountryList, [new CountryModel { Code = "NL", Name = "Netherlands" }]));

        // Typing into the second input opens the country search list; the match is picked from the
        // popover provider.
        cut.FindAll("input")[1].Input("Neth");
        popovers.Find(".search-list__item").Click();
        Assert.False(cut.Find(".onboarding-company-info__next-btn").HasAttribute("disabled"));

        // The clear adornment is expected to set Country to "" on the passed model itself, which
        // disables Next again.
        cut.Find(".mud-input-adornment button, .mud-input-adornment svg").Click();
        Assert.Equal("", company.Country);
        Assert.True(cut.Find(".onboarding-company-info__next-btn").HasAttribute("disabled"));
    }

    [Fact]
    public void InviteUsers_ADeletedUserIsNotSentOn()
    {
        // Two users with distinct ids are used, so the ids sent on show exactly which one was
        // removed.
        ExtensionDto kept = new() { Id = Guid.NewGuid(), Extension = 101 }, deleted = new() { Id = Guid.NewGuid(), Extension = 102 };
        List<Guid>? sent = null;
        var cut = RenderComponent<InviteUsersStep>(p => p
            .Add(s => s.GetBusinessUsersList, (_, _, _) => Task.FromResult(new ApiResponseBase<BusinessUsersListDto> { Success = true, Data = new() { Items = [kept, deleted] } }))
            .Add(s => s.GetSubscriptionPlans, _ => Task.FromResult(new ApiResponseBase<IEnumerable<SubscriptionPlanDto>> { Success = true, Data = [] }))
            .Add(s => s.GetBusinessSubscriptions, _ => Task.FromResult(new ApiResponseBase<SubscriptionListResultDto> { Success = true, Data = new() }))
            .Add(s => s.DeleteBusinessUsers, _ => Task.FromResult(new ApiResponseBase<object> { Success = true }))
            .Add(s => s.OnConfirm, ids => sent = ids));

        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("tbody tr").Count), Wait);
        // The second button in the second row deletes that user; afterwards only the first user's
        // id is expected to reach OnConfirm.
        cut.FindAll("tbody tr")[1].QuerySelectorAll("button")[1].Click();
        cut.Find(".onboarding-invite-users__next-btn").Click();
        Assert.Equal([kept.Id], sent);
    }
}
