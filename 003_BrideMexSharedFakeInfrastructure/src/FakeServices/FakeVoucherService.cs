/*
 * Fakes voucher redemption and history. Both calls wait one second and then defer to
 * VoucherFakeData, and the history call pages the full list in memory.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.TopupVoucher;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeVoucherService: IVoucherService
{
    public async Task<ApiResponseBase<SubmitVoucherApiResponse>> SubmitTopupVoucherAsync(string voucherCode)
    {
        await Task.Delay(1000);
        return await VoucherFakeData.Submit(voucherCode);
    }

    public async Task<ApiResponseBase<PaginatedResponse<ExecutedVoucher>>> GetExecutedVouchersAsync(Pagination pagingFilter)
    {
        await Task.Delay(1000);
        var list = await VoucherFakeData.GetExecutedVoucherList(pagingFilter);
        // The count is taken before paging, so TotalCount covers every voucher, not just the
        // current page.
        var count = list.Count;
        // Page numbers start at 1. Page 2 of size 10 over 25 vouchers skips 10 and takes items 11
        // to 20; page 3 takes the last 5.
        list = list.Skip((pagingFilter.PageNumber - 1) * pagingFilter.PageSize).Take(pagingFilter.PageSize).ToList();

        var result = new ApiResponseBase<PaginatedResponse<ExecutedVoucher>>()
        {
            Data = new PaginatedResponse<ExecutedVoucher>() { Items = list, TotalCount = count },
            Success = true,
        };
        return await Task.FromResult(result);
    }
}
