/*
 * Tests the input values by which the fake services decide between success and failure. The sample
 * e-mail and OTP codes choose the outcome, and only the sample voucher code is accepted. Voucher
 * paging keeps the full count. Orders created by one fake instance can be priced by another.
 * Business-user changes persist within a fake.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Shared.FakeInfrastructure.FakeServices;
using BrideMex.Shared.FakeInfrastructure.FakeServices.Business;

namespace BrideMex.Tests.FakeInfrastructure;

/// <summary>
/// The rules by which the fakes choose success or failure.
/// </summary>
public class FakeRulesTests
{
    /// <summary>
    /// Only the sample address fails, with code 12345678. Any other address succeeds with error
    /// code 0.
    /// </summary>
    [Theory]
    [InlineData("john@doe.example", false, 12345678)]
    [InlineData("someone@else.example", true, 0)]
    public async Task RequestEmailOtp_FailsOnlyForTheSampleEmail(string email, bool success, int code)
    {
        var result = await new FakeSharedAuthService(FakeSignInTests.ClientPanel).RequestEmailOtpAsync(email);
        Assert.Equal((success, code), (result.Success, result.Error.Code));
    }

    /// <summary>
    /// Rows: "123456" passes. "654321" and "666666" fail with 1 and 0 attempts left. Any other code
    /// fails with no attempt count, since Values is null and "?." yields null.
    /// </summary>
    [Theory]
    [InlineData("123456", true, null)]
    [InlineData("654321", false, "1")]
    [InlineData("666666", false, "0")]
    [InlineData("000000", false, null)]
    public async Task VerifyOtp_ChoosesByCode(string code, bool success, string? remainingAttempts)
    {
        var auth = new FakeSharedAuthService(FakeSignInTests.ClientPanel);
        var phone = await auth.VerifyPhoneOtpAsync(code, null);
        var email = await auth.VerifyEmailOtpAsync(code);

        // Phone and e-mail verification must follow the same code rules.
        Assert.Equal((success, remainingAttempts), (phone.Success, phone.Error.Values?["remainingAttempts"]));
        Assert.Equal((success, remainingAttempts), (email.Success, email.Error.Values?["remainingAttempts"]));
    }

    [Theory]
    [InlineData("123456", true, 15.00)]
    [InlineData("654321", false, 0)]
    public async Task SubmitVoucher_AcceptsOnlyTheSampleCode(string voucherCode, bool success, decimal balanceAfter)
    {
        var result = await new FakeVoucherService().SubmitTopupVoucherAsync(voucherCode);
        // A rejected voucher has no Data, so "?? 0" turns the missing balance into 0.
        Assert.Equal((success, balanceAfter), (result.Success, result.Data?.BalanceAfterBaseCurrency ?? 0));
    }

    [Fact]
    public async Task ExecutedVouchers_APageKeepsTheFullCount()
    {
        // Page 2 with size 2 of 3 vouchers holds 1 item, while TotalCount stays 3.
        var result = await new FakeVoucherService().GetExecutedVouchersAsync(new Pagination { PageNumber = 2, PageSize = 2 });
        Assert.Equal((1, 3), (result.Data.Items.Count, result.Data.TotalCount));
    }

    [Fact]
    public async Task PriceSummary_ReadsBackEachOrderAsCreated()
    {
        var plans = await new FakeBusinessOrdersService().GetSubscriptionPlansAsync(true);
        // Single throws unless the fake offers exactly one 12-month plan.
        var annual = plans.Data.Single(p => p.MonthCount == 12);
        var subscription = await new FakeBusinessOrdersService().AddBusinessOrdersAsync(new CreateSubscriptionOrderRequest { PlanId = annual.Id, UserCount = 2 });
        var credit = await new FakeAccountsService().CreateOrderAsync(150m);

        // Each order comes from a different fake instance than the one pricing it, so the summary
        // must find orders created elsewhere.
        var summary = await new FakeOrdersService().PriceSummary(new OrdersPriceSummaryRequest { Orders = [subscription.Data, credit.Data] });
        // Worked: the subscription line is the annual price × 2 users with quantity 2; the credit
        // order is 150 with quantity 1, in request order.
        Assert.Equal(new[] { (annual.Price.Value * 2, 2), (150m, 1) }, summary.Data.Items.Select(i => (i.TotalPrice, i.Quantity)));
    }

    [Fact]
    public async Task BusinessUsers_KeepWhatIsAddedUpdatedAndDeleted()
    {
        IBusinessUserService users = new FakeBusinessUserService();
        // One page of 100 is read so that every added user is listed.
        async Task<string[]> Names() => (await users.GetBusinessUsersAsync(null, 1, 100)).Data.Items.Select(u => u.FirstName).ToArray();

        // The add returns the new user's id in Data, and that id is used for the update and the
        // delete.
        var id = (await users.AddBusinessUserAsync(new CreateBusinessUsersRequest { FirstName = "Anna", Extension = 150 })).Data;
        Assert.Contains("Anna", await Names());
        await users.UpdateBusinessUserAsync(id, new UpdateBusinessUserRequest { FirstName = "Annie", Extension = 160 });
        Assert.Contains("Annie", await Names());
        await users.DeleteBusinessUserAsync(id);
        Assert.DoesNotContain("Annie", await Names());
    }
}
