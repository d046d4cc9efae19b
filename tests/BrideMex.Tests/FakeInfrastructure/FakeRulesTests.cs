using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Shared.FakeInfrastructure.FakeServices;

namespace BrideMex.Tests.FakeInfrastructure;

/// <summary>
/// The rules by which the fakes choose success or failure.
/// </summary>
public class FakeRulesTests
{
    [Theory]
    [InlineData("john@doe.example", false, 12345678)]
    [InlineData("someone@else.example", true, 0)]
    public async Task RequestEmailOtp_FailsOnlyForTheSampleEmail(string email, bool success, int code)
    {
        var result = await new FakeSharedAuthService(FakeSignInTests.ClientPanel).RequestEmailOtpAsync(email);
        Assert.Equal((success, code), (result.Success, result.Error.Code));
    }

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

        Assert.Equal((success, remainingAttempts), (phone.Success, phone.Error.Values?["remainingAttempts"]));
        Assert.Equal((success, remainingAttempts), (email.Success, email.Error.Values?["remainingAttempts"]));
    }

    [Theory]
    [InlineData("123456", true, 15.00)]
    [InlineData("654321", false, 0)]
    public async Task SubmitVoucher_AcceptsOnlyTheSampleCode(string voucherCode, bool success, decimal balanceAfter)
    {
        var result = await new FakeVoucherService().SubmitTopupVoucherAsync(voucherCode);
        Assert.Equal((success, balanceAfter), (result.Success, result.Data?.BalanceAfterBaseCurrency ?? 0));
    }

    [Fact]
    public async Task ExecutedVouchers_APageKeepsTheFullCount()
    {
        var result = await new FakeVoucherService().GetExecutedVouchersAsync(new Pagination { PageNumber = 2, PageSize = 2 });
        Assert.Equal((1, 3), (result.Data.Items.Count, result.Data.TotalCount));
    }
}
