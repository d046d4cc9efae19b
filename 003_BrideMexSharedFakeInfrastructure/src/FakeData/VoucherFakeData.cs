/*
 * Fixed voucher answers with no state between calls: redeeming checks the code against one
 * accepted value, and the used-voucher list is a constant set that is built fresh on each call.
 */
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.TopupVoucher;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class VoucherFakeData
{
    /// <summary>
    /// Only "123456" is a valid voucher: 5.00 USD on the fake 10.00 USD balance. Any other code
    /// fails with a fixed error.
    /// </summary>
    public static Task<ApiResponseBase<SubmitVoucherApiResponse>> Submit(string voucherCode)
    {
        // The match is exact and case-sensitive, so null, empty or padded codes all take the error
        // branch.
        if (voucherCode != "123456")
        {
            // The failure response carries only an Error and no Data, so there are no amounts to
            // read.
            return Task.FromResult(new ApiResponseBase<SubmitVoucherApiResponse>
            {
                Error = new Error { Code = 12345678, Message = "The voucher code is not valid." }
            });
        }

        // The balances follow from the amount and rate: 10.00 before plus 5.00 × 1.00 gives 15.00
        // after, in both the base and the voucher currency, since both are USD.
        return Task.FromResult(new ApiResponseBase<SubmitVoucherApiResponse>
        {
            Success = true,
            Data = new SubmitVoucherApiResponse
            {
                BaseCurrency = "USD",
                VoucherAmount = 5.00m,
                VoucherCurrency = "USD",
                ExchangeRate = 1.00m,
                BalanceBeforeBaseCurrency = 10.00m,
                BalanceAfterBaseCurrency = 15.00m,
                BalanceBeforeVoucherCurrency = 10.00m,
                BalanceAfterVoucherCurrency = 15.00m
            }
        });
    }

    /// <summary>
    /// The whole list whatever the page asked for; the service does the paging.
    /// </summary>
    public static Task<List<ExecutedVoucher>> GetExecutedVoucherList(Pagination pagingFilter) => Task.FromResult(new List<ExecutedVoucher>
    {
        new() { Serial = "VCH-0003", Credit = 5.00m, Currency = "USD", UsedDate = new DateTime(2024, 4, 20, 0, 0, 0, DateTimeKind.Utc) },
        new() { Serial = "VCH-0002", Credit = 10.00m, Currency = "USD", UsedDate = new DateTime(2024, 3, 12, 0, 0, 0, DateTimeKind.Utc) },
        new() { Serial = "VCH-0001", Credit = 20.00m, Currency = "USD", UsedDate = new DateTime(2024, 2, 3, 0, 0, 0, DateTimeKind.Utc) }
    });
}
