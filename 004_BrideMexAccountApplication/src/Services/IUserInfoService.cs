/*
 * Declares three argument-free reads: account balance, SIP settings and contact settings, each
 * wrapped in ApiResponseBase.
 */
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Contact;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.Sip;

namespace BrideMex.Account.Application.Services;

public interface IUserInfoService
{
    Task<ApiResponseBase<BalanceModel>> GetBalanceAsync();
    /// <summary>
    /// Returns the same SipSettingsModel type that IWebSipService exposes as its settable
    /// SipSettings property.
    /// </summary>
    Task<ApiResponseBase<SipSettingsModel>> GetUserSipSettingsAsync();
    public Task<ApiResponseBase<ContactSettings>> GetContactSettingsAsync();
}
