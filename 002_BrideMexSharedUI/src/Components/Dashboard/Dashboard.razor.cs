/*
 * Loads what the dashboard shows: account details, balances and a merged list of the user's direct
 * numbers. On initialization, GetDashboardInfo calls the parent-supplied delegates in sequence:
 * user info and balance, then cloud SIM cards, then DID numbers. It stops at the first failed
 * response and keeps that response's Error. Any exception sets _unknownError and is logged.
 * _isLoaded ends true after full success or a caught exception, but stays false after an early
 * return on a failed response.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dashboard;

public partial class Dashboard
{
    #region Properties

    private DashboardInfoModel DashboardInfo { get; set; } = new();
    /// <summary>
    /// Holds the numbers shown: qualifying cloud SIM cards first, then DID numbers not already
    /// listed.
    /// </summary>
    private List<DirectNumberDashboardDto> _userSimCards = [];
    private bool _isLoaded;
    private bool _hasError;
    private Error _error = new();
    /// <summary>
    /// Set only when an exception escapes the load sequence, unlike _hasError, which pairs with an
    /// API Error in _error.
    /// </summary>
    private bool _unknownError;

    [Parameter] public Func<string, string, string, Task<ApiResponseBase<List<CallRateModel>>>> GetCallRateList { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<List<Account.Domain.Models.CountryModel>>>> GetAllCountryList { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<List<GetUserSimCardsResult>>>> GetUserCloudSimCardList { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<UserDidNumberResultDto>>> GetUserDidNumbers { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<BalanceModel>>> GetBalanceAsync { get; set; }
    [Parameter] public Func<Task<ApiResponseBase<WebUserInfoModel>>> GetWebUserInfoAsync { get; set; }

    [Inject] private ILogger<Dashboard> Logger { get; set; }
    [Inject] private IBaseInfoServices BaseInfoServices { get; set; }
    #endregion


    protected override async Task OnInitializedAsync()
    {
        _unknownError = false;
        await GetDashboardInfo();
    }

    private async Task GetDashboardInfo()
    {
        // Cleared first so the view treats the data as not loaded until the sequence below
        // finishes.
        _isLoaded = false;
        try
        {
            var apiResultDashboardInfo = await GetDashboardInfoAsync();
            if (apiResultDashboardInfo.Success)
            {
                DashboardInfo = apiResultDashboardInfo.Data;
            }
            else
            {
                _hasError = true;
                _error = apiResultDashboardInfo.Error;
                // Returning here skips the final _isLoaded assignment, so a failed response leaves
                // _isLoaded false while _hasError is true.
                return;
            }

            var simcards = await GetUserCloudSimCardList();
            if (simcards.Success)
            {
                _hasError = false;
                // Fixed, mobile and national-registered port types are dropped. Each remaining
                // card is labeled with the cloud SIM resource text, plus " - " and the port type's
                // description when PortType is set. A null PortType gives just the resource text.
                _userSimCards = simcards.Data.Where(x => x.PortType != Account.Domain.Enums.CloudSimCardPortType.FixedSim &&
                                                                           x.PortType != Account.Domain.Enums.CloudSimCardPortType.MobileSim &&
                                                                           x.PortType != Account.Domain.Enums.CloudSimCardPortType.NationalRegistered)
                                                  .Select(x => new DirectNumberDashboardDto
                                                  {
                                                      Number = x.SimCardNumber,
                                                      KycStatus = x.KycStatus,
                                                      IsActive = x.IsActive,
                                                      Type = $"{CloudSimCardResource.CloudSIM}{(x.PortType is null ? string.Empty : $" - {x.PortType.ToDescriptionString()}")}",
                                                  }).ToList();
            }
            else
            {
                _hasError = true;
                _error = simcards.Error;
                return;
            }

            var userDidNumber = await GetUserDidNumbers();
            if (userDidNumber.Success)
            {
                _hasError = false;
                // A DID whose Number exactly equals an existing entry's Number is skipped, so a
                // shared number appears once, with its SIM label. Every added DID takes the single
                // KycStatus from the DID response, not a per-item value.
                foreach (var item in userDidNumber.Data.Items.Where(item => !_userSimCards.Exists(e => e.Number.Equals(item.Number))))
                {
                    _userSimCards.Add(new DirectNumberDashboardDto
                    {
                        Number = item.Number,
                        IsActive = item.IsActive,
                        Type = VirtualNumberResource.VirtualNumberDID,
                        KycStatus = userDidNumber.Data.KycStatus,
                    });
                }
            }
            else
            {
                _hasError = true;
                _error = userDidNumber.Error;
                return;
            }
        }
        catch (Exception ex)
        {
            // Execution falls through to set _isLoaded true, so the view reaches its loaded state
            // with _unknownError set.
            _unknownError = true;
            Logger.LogError(ex, "Error in dashboard");
        }

        _isLoaded = true;
    }

    private async Task<ApiResponseBase<DashboardInfoModel>> GetDashboardInfoAsync()
    {
        var response = new ApiResponseBase<DashboardInfoModel>();
        // The two calls are awaited one after the other, and the balance call runs even if the
        // user-info call failed.
        var webUserInfo = await GetWebUserInfoAsync();
        var balanceResult = await GetBalanceAsync();
        if (webUserInfo.Success && balanceResult.Success)
        {
            response.Success = true;
            response.Data = new DashboardInfoModel
            {
                Gpn = webUserInfo.Data.Gpn,
                BaseCurrency = balanceResult.Data.Base.Currency,
                BalanceBaseCurrency = balanceResult.Data.Base.Value,
                UserCurrency = balanceResult.Data.User.Currency,
                BalanceUserCurrency = balanceResult.Data.User.Value,
                ExchangeRate = balanceResult.Data.ExchangeRate,
                DidList = webUserInfo.Data.DidList,
                PrimaryNumber = webUserInfo.Data.PrimaryNumber
            };
            // The culture is set from the primary number only when both calls succeed.
            BaseInfoServices.SetUserCultureByPhoneNumber(webUserInfo.Data.PrimaryNumber);
        }
        else
        {
            // When both calls fail, the user-info error is the one reported.
            response.Error = !webUserInfo.Success ? webUserInfo.Error : balanceResult.Error;
        }

        return response;
    }
}
