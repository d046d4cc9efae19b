/*
 * Uses the customer SDK vouchers client to redeem a top-up voucher code and to list vouchers
 * already used, and converts the SDK replies into ApiResponseBase results. On success the reply's
 * fields are copied into application models and the method returns early. A reply with Success
 * false goes to the error mapper. Any exception is recorded on the result and logged, so callers
 * read Success and Error instead of catching.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.TopupVoucher;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services;

public class VoucherService : IVoucherService
{
    private readonly IVouchersClient _vouchersClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<VoucherService> _logger;

    public VoucherService(IVouchersClient vouchersClient, IErrorMapperService errorMapperService,
        ILogger<VoucherService> logger)
    {
        _vouchersClient = vouchersClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    public async Task<ApiResponseBase<SubmitVoucherApiResponse>> SubmitTopupVoucherAsync(string voucherCode)
    {
        var result = new ApiResponseBase<SubmitVoucherApiResponse>();
        try
        {
            // The voucher code is sent as given, with no local check for empty or null values.
            var request = new TopupVoucherRequest
            {
                VoucherCode = voucherCode
            };
            var response = await _vouchersClient.TopupAsync(request);
            if (response.Success)
            {
                result.Success = true;
                // Balances before and after the top-up are given in both the base currency and the
                // voucher currency, along with the exchange rate between them. All values are
                // copied exactly as the server computed them.
                result.Data = new SubmitVoucherApiResponse
                {
                    BaseCurrency = response.Data.BaseCurrency,
                    VoucherAmount = response.Data.VoucherAmount,
                    VoucherCurrency = response.Data.VoucherCurrency,
                    ExchangeRate = response.Data.ExchangeRate,
                    BalanceAfterBaseCurrency = response.Data.BalanceAfterBaseCurrency,
                    BalanceBeforeBaseCurrency = response.Data.BalanceBeforeBaseCurrency,
                    BalanceAfterVoucherCurrency = response.Data.BalanceAfterVoucherCurrency,
                    BalanceBeforeVoucherCurrency = response.Data.BalanceBeforeVoucherCurrency
                };
                return result;
            }

            result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error, nameof(SubmitTopupVoucherAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<PaginatedResponse<ExecutedVoucher>>> GetExecutedVouchersAsync(Pagination pagingFilter)
    {
        var result = new ApiResponseBase<PaginatedResponse<ExecutedVoucher>>();
        try
        {
            // Page number and page size come straight from the filter, so the server decides their
            // numbering and limits.
            var response = await _vouchersClient.VouchersAsync(pagingFilter.PageNumber, pagingFilter.PageSize);
            if (response.Success)
            {
                result.Success = true;
                // Items starts as an empty list, so a page with no vouchers still gives a non-null
                // Items together with the server's TotalCount.
                result.Data = new PaginatedResponse<ExecutedVoucher>()
                {
                    Items = new List<ExecutedVoucher>(),
                    TotalCount = response.Data.TotalCount
                };
                foreach (var item in response.Data.Items)
                {
                    // UsedDate is taken through its DateTime property; the other fields are copied
                    // unchanged.
                    result.Data.Items.Add(new ExecutedVoucher()
                    {
                        Serial = item.Serial,
                        Credit = item.Credit,
                        Currency = item.Currency,
                        UsedDate = item.UsedDate.DateTime
                    });
                }

                return result;
            }

            // Reached only when Success is false; the mapper converts the SDK error.
            result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error, nameof(GetExecutedVouchersAsync));
        }

        return result;
    }
}
