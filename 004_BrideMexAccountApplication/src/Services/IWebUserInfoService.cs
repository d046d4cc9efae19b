/*
 * Declares one argument-free read that returns a WebUserInfoModel inside ApiResponseBase.
 */
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Dashboard;

namespace BrideMex.Account.Application.Services;

public interface IWebUserInfoService
{
    Task<ApiResponseBase<WebUserInfoModel>> GetWebUserInfoAsync();
}
