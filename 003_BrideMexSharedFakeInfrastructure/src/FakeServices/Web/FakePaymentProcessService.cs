/*
 * Answers purchase-history queries in memory. Each call waits 500 ms and rebuilds the two sample
 * entries. It then either filters and pages them or looks one up by transaction id, and keeps
 * nothing between calls.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.PurchaseHistory;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Web.FakeInfrastructure.FakeServices;

/// <summary>
/// Serves the purchase history and its details from PurchaseHistoryFakeData, each after a 500 ms
/// delay.
/// </summary>
public class FakePaymentProcessService : IPaymentProcessService
{
    /// <summary>
    /// Unset dates and an empty status list filter nothing; TotalCount is taken before paging, and
    /// pages count from 1.
    /// </summary>
    public async Task<ApiResponseBase<PaginatedResponse<PurchaseHistoryModel>>> GetPurchaseHistoryFilterAsync(
        PurchaseHistoryRequestFilter request)
    {
        await Task.Delay(500);
        // Both date bounds are inclusive. An entry passes the status filter when the request's
        // list contains its status string as the sample data spells it, such as Succeeded or
        // Failed.
        var list = PurchaseHistoryFakeData.GetPurchaseHistory()
            .Where(x => (request.FromDate == null || x.Date >= request.FromDate) &&
                        (request.ToDate == null || x.Date <= request.ToDate) &&
                        (request.Status.Count == 0 || request.Status.Contains(x.Status)))
            .ToList();

        // Paging trace: PageNumber 2 with PageSize 1 skips one entry and takes one, giving
        // TRX-1001 alone while TotalCount stays 2.
        return new ApiResponseBase<PaginatedResponse<PurchaseHistoryModel>>
        {
            Success = true,
            Data = new PaginatedResponse<PurchaseHistoryModel>
            {
                Items = list.Skip((request.PageNumber - 1) * request.PageSize).Take(request.PageSize).ToList(),
                TotalCount = list.Count
            }
        };
    }

    /// <summary>
    /// An unknown transaction id fails with a not-found error.
    /// </summary>
    public async Task<ApiResponseBase<PurchaseHistoryDetailsModel>> GetPurchaseHistoryDetailsAsync(string transactionId)
    {
        await Task.Delay(500);
        // Looks up the exact transaction id in a freshly built list, so TRX-1001 and TRX-1002 are
        // the only ids found.
        var item = PurchaseHistoryFakeData.GetPurchaseHistory().FirstOrDefault(x => x.TransactionId == transactionId);
        if (item is null)
        {
            return new ApiResponseBase<PurchaseHistoryDetailsModel>
            {
                Error = new Error { Code = 12345678, Message = "The transaction was not found." }
            };
        }

        // Enum.Parse turns the status string into a PaymentStatusType. The failed sample has no
        // balances, so its details carry none.
        return new ApiResponseBase<PurchaseHistoryDetailsModel>
        {
            Success = true,
            Data = new PurchaseHistoryDetailsModel
            {
                PaymentStatusName = Enum.Parse<PaymentStatusType>(item.Status),
                PaymentMethodName = item.PaymentMethod,
                BalanceBefore = item.BalanceBefore,
                BalanceAfter = item.BalanceAfter,
                Amount = item.Amount,
                TrxKey = item.TransactionId,
                ReferenceId = item.ExternalReference
            }
        };
    }
}
