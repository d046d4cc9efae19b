/*
 * Turns calls to a commissions client into the account layer's response envelope. Each public
 * method awaits one client call, copies the payload into domain models such as MoneyModel, Reward
 * and WithdrawHistory, and returns either Success with Data or an error. Every method takes the
 * same three-way path: a successful response sets Success and fills Data, an unsuccessful one
 * passes the client's error through errorMapperService.Map, and a thrown exception is recorded on
 * the result and logged with the method's name. No state is shared between calls beyond the
 * injected client, mapper and logger, so the methods can be called in any order.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Domain.Enums;
using CommissionSettingResponse = BrideMex.Account.Domain.Models.Referral.CommissionSettingResponse;

namespace BrideMex.Shared.Infrastructure.Services;

/// <summary>
/// The ICommissionsClient injected as invitationCodesClient serves every method below.
/// </summary>
public class CommissionService(
    IErrorMapperService errorMapperService,
    ICommissionsClient invitationCodesClient,
    ILogger<CommissionService> logger) : ICommissionService
{
    /// <summary>
    /// Each earnings amount keeps the value and currency exactly as the statistics call returns
    /// them, with no conversion.
    /// </summary>
    public async Task<ApiResponseBase<OverviewInfoResponse>> GetOverviewInfoAsync()
    {
        // Waits a fixed 500 ms before the client call, so every overview request takes at least
        // half a second.
        await Task.Delay(500);
        var result = new ApiResponseBase<OverviewInfoResponse>();
        try
        {
            var response = await invitationCodesClient.StatisticsAsync();

            if (response.Success)
            {
                result.Success = true;
                result.Data = new OverviewInfoResponse
                {
                    TotalEarning = new MoneyModel
                    {
                        Value = response.Data.TotalAmount.Value,
                        Currency = response.Data.TotalAmount.Currency
                    },
                    YesterdayEarning = new MoneyModel
                    {
                        Value = response.Data.YesterdayAmount.Value,
                        Currency = response.Data.YesterdayAmount.Currency
                    },
                    FriendsSignUp = response.Data.FriendSignedUp,
                    ReceivableEarning = new MoneyModel
                    {
                        Value = response.Data.ReceivableAmount.Value,
                        Currency = response.Data.ReceivableAmount.Currency
                    }
                };
            }
            else
            {
                // On an unsuccessful response Data stays unset, and the client's error is
                // translated by the mapper.
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception exception)
        {
            // The exception is recorded on the result first, so the log call below receives
            // whatever Error that step leaves on it.
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error, nameof(GetOverviewInfoAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<List<Reward>>> GetRewardsAsync(RewardFilter filter)
    {
        var result = new ApiResponseBase<List<Reward>> { Success = false };
        try
        {
            // FromDate, ToDate, PageSize and PageNumber come from the filter, while the third and
            // fourth arguments are always an empty string and null.
            var response = await invitationCodesClient.CommissionsAsync(filter.FromDate, filter.ToDate, string.Empty,
                null, filter.PageSize, filter.PageNumber);

            if (response.Success)
            {

                // Maps each item to a Reward. YourCommission is an explicit int cast of the
                // percentage, so a fractional value such as 12.7 becomes 12. An empty Items list
                // gives an empty, successful Data list.
                var data = response.Data.Items.Select(item => new Reward
                {
                    InvoiceNumber = item.MaskedInvoiceId,
                    InvoiceDate = item.InvoiceDate,
                    InvoiceTotal = new MoneyModel
                    {
                        Value = item.InvoiceTotalInUserCurrency.Value, Currency = item.InvoiceTotalInUserCurrency.Currency
                    },
                    YourTotalCommission = new MoneyModel
                    {
                        Value = item.CommissionAmountInUserCurrency.Value,
                        Currency = item.CommissionAmountInUserCurrency.Currency
                    },
                    YourCommission = (int)item.YouCommissionPercent
                }).ToList();

                result.Success = true;
                result.Data = data;
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception exception)
        {
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error, nameof(GetRewardsAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<PaginatedResponse<WithdrawHistory>>> GetWithdrawHistoriesAsync(WithdrawHistoryRequestFilter filter)
    {
        var result = new ApiResponseBase<PaginatedResponse<WithdrawHistory>> { Success = false };
        try
        {
            // Starts as null, so when the filter lists no statuses the client is called with a
            // null status.
            WithdrawStatus? status = new WithdrawStatus?();
            if (filter.Status.Count > 0)
            {
                // Only the first listed status is sent and any later entries are ignored, so a
                // filter holding two statuses queries just the first one.
                var firstStatus = filter.Status.First();
                // Converts the filter's status to the client's WithdrawStatus by its string name.
                status = firstStatus.ToString().ToNullableEnum<WithdrawStatus>();
            }

            var response = await invitationCodesClient.WithdrawalsAsync(filter.FromDate, filter.ToDate, status, filter.PageSize, filter.PageNumber);
            if (response.Success)
            {
                result.Success = true;
                // TotalCount is taken from Meta.Total, not from the number of items mapped for
                // this page. Date keeps only the date part of RequestDate, a missing transaction
                // hash becomes an empty string, and Status is converted to WithdrawStatusType by
                // name.
                result.Data = new PaginatedResponse<WithdrawHistory>
                {
                    TotalCount = response.Data.Meta.Total,
                    Items = response.Data.Items.Select(x => new WithdrawHistory
                    {
                        Date = x.RequestDate.Date,
                        WalletAddress = x.WalletAddress,
                        TxHash = x.TransactionHash ?? string.Empty,
                        Amount = x.AmountInUserCurrency.Value,
                        Currency = x.AmountInUserCurrency.Currency,
                        Status = x.Status.ToString().ToEnum<WithdrawStatusType>()
                    }).ToList()
                };
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception exception)
        {
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error, nameof(GetWithdrawHistoriesAsync));
        }

        return result;
    }

    /// <summary>
    /// Sends the amount and wallet address as a withdrawal request. On success only Success is set,
    /// and Data is left unfilled.
    /// </summary>
    public async Task<ApiResponseBase<WithdrawResponse>> WithdrawAsync(WithdrawRequest request)
    {
        var result = new ApiResponseBase<WithdrawResponse>();
        try
        {
            var response = await invitationCodesClient.WithdrawAsync(new WithdrawCommissionsRequest
            {
                Amount = request.Amount,
                WalletAddress = request.WalletAddress
            });
            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception exception)
        {
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error, nameof(WithdrawAsync));
        }
        
        return result;
    }

    /// <summary>
    /// Copies the network fee and the minimum amount, each in both the returned currency and the
    /// user's currency, plus the short URL.
    /// </summary>
    public async Task<ApiResponseBase<CommissionSettingResponse>> GetCommissionSettingAsync()
    {
        var result = new ApiResponseBase<CommissionSettingResponse> { Success = false };
        try
        {
            var response = await invitationCodesClient.SettingsAsync();
            if (response.Success)
            {
                // Fields are written onto result.Data directly, so ApiResponseBase must already
                // provide a Data instance. Success is set only after every field is copied.
                result.Data.NetworkFee = new MoneyModel
                {
                    Value = response.Data.NetworkFee.Value,
                    Currency = response.Data.NetworkFee.Currency
                };
                result.Data.MinimumAmount = new MoneyModel
                {
                    Value = response.Data.MinimumAmount.Value,
                    Currency = response.Data.MinimumAmount.Currency
                };
                result.Data.NetworkFeeInUserCurrency = new MoneyModel
                {
                    Value = response.Data.NetworkFeeInUserCurrency.Value,
                    Currency = response.Data.NetworkFeeInUserCurrency.Currency
                };
                result.Data.MinimumAmountInUserCurrency = new MoneyModel
                {
                    Value = response.Data.MinimumAmountInUserCurrency.Value,
                    Currency = response.Data.MinimumAmountInUserCurrency.Currency
                };
                result.Data.ShortUrl = response.Data.ShortUrl;
                result.Success = true;
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception exception)
        {
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error, nameof(GetCommissionSettingAsync));
        }

        return result;
    }
}
