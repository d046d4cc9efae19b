/*
 * Wraps the customer SDK's invitation-code client for the account application: each method calls
 * one remote operation, converts the SDK response into domain models, and returns them inside an
 * ApiResponseBase envelope. Every method follows the same shape. A result is created and the
 * client call is awaited. A successful response sets Success and fills Data, while an unsuccessful
 * one leaves Data unset and fills Error through the error mapper service. Any thrown exception is
 * stored in the result and logged rather than propagated. The methods share no state beyond the
 * injected client, mapper and logger, so they can be called in any order.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services
{
    /// <summary>
    /// Service responsible for invitation code functionalities such as retrieving available invitation codes.
    /// </summary>
    public class InvitationCodesService(IInvitationCodesClient invitationCodesClient,
                                        IErrorMapperService errorMapperService,
                                        ILogger<InvitationCodesService> logger) : IInvitationCodesService
    {
        /// <summary>
        /// Get invitation codes based on filter
        /// </summary>
        public async Task<ApiResponseBase<List<InvitationCode>>> GetInvitationCodesAsync(OverviewFilter filter, List<CommissionScheme> commissions)
        {
            // Success starts false, so every path that does not reach the success branch,
            // including the catch block, returns a failed result.
            var result = new ApiResponseBase<List<InvitationCode>>() { Success = false };

            try
            {
                // Dates, code and paging values from the filter go straight to the remote service,
                // which does the filtering and paging; only the returned Items are mapped below,
                // and no other fields of response.Data reach the result.
                var response = await invitationCodesClient.InvitationCodesGetAsync(filter.FromDate,
                                                                                   filter.ToDate,
                                                                                   filter.Code,
                                                                                   pageSize: filter.PageSize,
                                                                                   pageNumber: filter.PageNumber);
                // Each SDK item becomes an InvitationCode whose CommissionBasis is rebuilt as a
                // CommissionScheme with both shares cast to decimal; an item with a null
                // CommissionBasis would throw during this mapping and end up in the catch block.
                if (response.Success)
                {
                    //Prepare UI models
                    var list = response.Data.Items.Select(item => new InvitationCode()
                    {
                        Id = item.Id,
                        Code = item.Code,
                        Title = item.Title,
                        Url = item.Url,
                        CommissionReceived = item.CommissionReceived,
                        Invitees = item.Invitees,
                        CommissionType = new CommissionScheme
                        {
                            Id = item.CommissionBasis.Id,
                            InviteeShare = (decimal)item.CommissionBasis.InviteeShare,
                            InviterShare = (decimal)item.CommissionBasis.InviterShare
                        }

                    }).ToList();

                    result.Success = true;
                    result.Data = list;
                }
                else
                {
                    // The mapper converts the SDK error into the domain error, and it is awaited
                    // so the returned result already carries it.
                    result.Error = await errorMapperService.Map(response.Error);
                }
            }
            catch (Exception ex)
            {
                // SetExceptionResult runs before logging, so the logger receives whatever error it
                // stored in result.Error; the exception is not rethrown, so callers must check
                // Success instead of catching.
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(GetInvitationCodesAsync));
            }

            return result;
        }

        public async Task<ApiResponseBase<QueryAvailabilityResponse>> GetAvailabilityRequestAsync(string s, CancellationTokenSource cts)
        {
            var result = new ApiResponseBase<QueryAvailabilityResponse>() { Success = false };

            try
            {
                // Only the candidate string is sent; the service answers whether a code with that
                // value already exists.
                var response = await invitationCodesClient.CheckAsync(s);

                if (response.Success)
                {
                    result.Success = true;
                    // Availability is the inverse of existence: Exists true gives IsAvailable
                    // false, and Exists false gives IsAvailable true.
                    result.Data = new QueryAvailabilityResponse()
                    {
                        IsAvailable = !response.Data.Exists,
                    };
                }
                else
                {
                    result.Error = await errorMapperService.Map(response.Error);

                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(GetAvailabilityRequestAsync));
            }

            return result;
        }

        public async Task<ApiResponseBase<PaginatedResponse<CommissionScheme>>> GetCommissionSchemesAsync()
        {
            // Unlike the other methods, Success is not set to false here, so a failed or thrown
            // call returns whatever default the envelope gives Success.
            var result = new ApiResponseBase<PaginatedResponse<CommissionScheme>>();

            try
            {
                var response = await invitationCodesClient.CommissionPlansAsync();

                if (response.Success)
                {
                    //Prepare UI models
                    result.Success = true;
                    // Adding directly to Items requires a new PaginatedResponse to start with a
                    // usable Items collection; only the schemes are copied and no paging values
                    // from the SDK response are carried over.
                    result.Data = new PaginatedResponse<CommissionScheme>();

                    foreach (var item in response.Data.Items)
                    {
                        // Each commission plan keeps its Id and has both shares cast to decimal,
                        // the same conversion used for the CommissionBasis of invitation codes.
                        var scheme = new CommissionScheme()
                        {
                            Id = item.Id,
                            InviteeShare = (decimal)item.InviteeShare,
                            InviterShare = (decimal)item.InviterShare,
                        };

                        result.Data.Items.Add(scheme);
                    }
                }
                else
                {
                    result.Error = await errorMapperService.Map(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(GetCommissionSchemesAsync));
            }

            return result;
        }

        public async Task<ApiResponseBase<NewReferralCodeResponse>> SubmitNewCodeAsync(string title, string code, CommissionScheme commission)
        {
            var result = new ApiResponseBase<NewReferralCodeResponse>() { Success = false };

            try
            {
                //Map UI to Client models
                var request = new GenerateInvitationCodeRequest
                {
                    Title = title,
                    Code = code,
                    CommissionPlan = commission.Id
                };

                // Only the scheme's Id is sent as CommissionPlan; its share values stay on the
                // client side.
                var response = await invitationCodesClient.InvitationCodesPostAsync(request);

                if (response.Success)
                {
                    result.Success = true;
                    // On success an empty NewReferralCodeResponse is returned and nothing from
                    // response.Data is copied, so callers learn only that creation succeeded.
                    result.Data = new NewReferralCodeResponse();
                }
                else
                {
                    result.Error = await errorMapperService.Map(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(SubmitNewCodeAsync));
            }

            return result;
        }

        public async Task<ApiResponseBase<NewReferralCodeResponse>> EditExistedCodeAsync(Guid id, string title, string code, CommissionScheme commission)
        {
            var result = new ApiResponseBase<NewReferralCodeResponse>() { Success = false };

            try
            {
                // The id is placed in the request body and also passed separately as the first
                // argument of the PUT call below.
                var request = new EditInvitationCodeRequest
                {
                    Id = id,
                    Title = title,
                    Code = code,
                    CommissionPlan = commission.Id
                };

                var response = await invitationCodesClient.InvitationCodesPutAsync(id, request);

                if (response.Success)
                {
                    result.Success = true;
                    // As with creation, a successful edit carries only an empty response object.
                    result.Data = new NewReferralCodeResponse();
                }
                else
                {
                    result.Error = await errorMapperService.Map(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(EditExistedCodeAsync));
            }

            return result;
        }

        public async Task<ApiResponseBase<DeleteInvitationCodeResponse>> DeleteInvitationCodeAsync(InvitationCode item)
        {
            var result = new ApiResponseBase<DeleteInvitationCodeResponse>();

            try
            {
                // Only the item's Id is used for the deletion; its other fields are ignored.
                var response = await invitationCodesClient.InvitationCodesDeleteAsync(item.Id);

                if (response.Success)
                {
                    //Prepare UI models
                    result.Success = true;
                    // The returned DeleteInvitationCodeResponse is empty, so Success is the only
                    // signal the deletion worked.
                    result.Data = new DeleteInvitationCodeResponse();
                }
                else
                {
                    result.Error = await errorMapperService.Map(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(DeleteInvitationCodeAsync));
            }

            return result;
        }
    }
}
