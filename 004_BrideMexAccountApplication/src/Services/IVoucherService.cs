/*
 * Declares top-up voucher handling: submitting a voucher code and listing vouchers that have
 * already been executed.
 */
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.TopupVoucher;

namespace BrideMex.Account.Application.Services;

public interface IVoucherService
{
    Task<ApiResponseBase<SubmitVoucherApiResponse>> SubmitTopupVoucherAsync(string voucherCode);

    /// <summary>
    /// The Pagination filter selects which page of ExecutedVoucher records comes back inside the
    /// PaginatedResponse.
    /// </summary>
    Task<ApiResponseBase<PaginatedResponse<ExecutedVoucher>>> GetExecutedVouchersAsync(Pagination pagingFilter);
}
