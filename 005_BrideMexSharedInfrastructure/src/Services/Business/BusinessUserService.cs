/*
 * Adapts the business-users SDK client to the application's service interface. Every method
 * follows the same sequence. It creates an empty ApiResponseBase and calls one client endpoint. On
 * success it sets Success and copies or maps the payload; when the client reports failure, it
 * passes the client's error through the error mapper. Any exception thrown inside the try is
 * turned into an error by SetExceptionResult and logged, so callers get a result object rather
 * than that exception. The methods share no state besides the three injected dependencies.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrideMex.Account.Application.Dto;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services.Business
{
    public class BusinessUserService : IBusinessUserService
    {
        /// <summary>
        /// The only remote dependency, and each method calls exactly one of its endpoints.
        /// </summary>
        private readonly IBusinessUsersClient businessUsersClient;
        /// <summary>
        /// Used only for failures the client returns as a response. Thrown exceptions go through
        /// SetExceptionResult instead.
        /// </summary>
        private readonly IErrorMapperService errorMapperService;
        private readonly ILogger<BusinessUserService> logger;

        public BusinessUserService(
            IBusinessUsersClient businessUserClient,
            IErrorMapperService errorMapperService,
            ILogger<BusinessUserService> logger
        )
        {
            businessUsersClient = businessUserClient;
            this.errorMapperService = errorMapperService;
            this.logger = logger;
        }

        public async Task<ApiResponseBase<IEnumerable<ExtensionRangeDto>>> GetBusinessExtensionRangesAsync()
        {
            var result = new ApiResponseBase<IEnumerable<ExtensionRangeDto>>();
            try
            {
                var response = await businessUsersClient.ExtensionRangesAsync();
                if (response.Success)
                {
                    result.Success = true;
                    // Select is lazy, so Data holds a deferred projection over the returned items
                    // that runs when the caller enumerates it, not inside this try block.
                    result.Data = response.Data.Items.Select(x => new ExtensionRangeDto
                    {
                        Length = x.Length,
                        From = x.From,
                        To = x.To,
                    });
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                // The error is filled in before logging so the log call receives the populated
                // result.Error.
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(GetBusinessExtensionRangesAsync));
            }
            return result;
        }

        public async Task<ApiResponseBase<BusinessUsersListDto>> GetBusinessUsersAsync(Guid? businessId,
            int? pageNumber, int? pageSize)
        {
            var result = new ApiResponseBase<BusinessUsersListDto>();
            try
            {
                // Null arguments are passed through to the client unchanged; GetExtensions relies
                // on this by passing all three as null.
                var response = await businessUsersClient.BusinessUsersGetAsync(businessId, pageNumber, pageSize);
                if (response.Success)
                {
                    result.Success = true;
                    // Items is again a lazy projection, while Meta is copied immediately, carrying
                    // Total, From and To but no page number or size.
                    result.Data = new BusinessUsersListDto
                    {
                        Items = response.Data.Items.Select(x => new ExtensionDto
                        {
                            Id = x.Id,
                            FirstName = x.FirstName,
                            LastName = x.LastName,
                            Extension = ((uint)x.Extension),
                            Email = x.Email,
                            Mobile = x.Mobile,
                            Status = x.Status,
                            SubscriptionExpiresAt = x.SubscriptionExpiresAt,
                            InvitationTokenExpiresAt = x.InvitationTokenExpiresAt
                        }),
                        Meta = new PaginationMeta
                        {
                            Total = response.Data.Meta.Total,
                            From = response.Data.Meta.From,
                            To = response.Data.Meta.To
                        }
                    };
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(GetBusinessUsersAsync));
            }
            return result;
        }

        public async Task<ApiResponseBase<Guid>> AddBusinessUserAsync(CreateBusinessUsersRequest newExtension)
        {
            var result = new ApiResponseBase<Guid>();
            try
            {
                // The create request carries BusinessId along with the contact fields and
                // extension, copied one to one from the application request.
                var response = await businessUsersClient.BusinessUsersPostAsync(new CreateBsUserRequest
                {
                    BusinessId = newExtension.BusinessId,
                    FirstName = newExtension.FirstName,
                    LastName = newExtension.LastName,
                    Extension = newExtension.Extension,
                    Email = newExtension.Email,
                    Mobile = newExtension.Mobile
                });

                if (response.Success)
                {
                    result.Success = true;
                    // The Guid returned by the client is passed through as the result data.
                    result.Data = response.Data;
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(AddBusinessUserAsync));
            }
            return result;
        }

        public async Task<ApiResponseBase<object?>> UpdateBusinessUserAsync(Guid extensionId,
            UpdateBusinessUserRequest updatedExtension)
        {
            var result = new ApiResponseBase<object?>();
            try
            {
                // The user is identified by extensionId in the call; the update DTO has no
                // BusinessId and holds only the editable fields.
                var response = await businessUsersClient.BusinessUsersPutAsync(extensionId, new BsUserUpdateDetailsDto
                {
                    FirstName = updatedExtension.FirstName,
                    LastName = updatedExtension.LastName,
                    Extension = updatedExtension.Extension,
                    Email = updatedExtension.Email,
                    Mobile = updatedExtension.Mobile,
                });

                if (response.Success)
                {
                    result.Success = true;
                    // Whatever object the client returns is passed through unchanged as Data.
                    result.Data = response.Data;
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(UpdateBusinessUserAsync));
            }
            return result;
        }

        public async Task<ApiResponseBase<object?>> DeleteBusinessUserAsync(Guid extensionId)
        {
            var result = new ApiResponseBase<object?>();
            try
            {
                // Deletion is by id alone; the response data is forwarded as is.
                var response = await businessUsersClient.BusinessUsersDeleteAsync(extensionId);

                if (response.Success)
                {
                    result.Success = true;
                    result.Data = response.Data;
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(DeleteBusinessUserAsync));
            }
            return result;
        }

        public async Task<ApiResponseBase<object?>> UpdateBusinessUserSubscriptionAsync(
            UpdateBusinessUserSubscriptionRequest updateSubscription)
        {
            var result = new ApiResponseBase<object?>();
            try
            {
                // ToList runs the projection here, so the request holds a concrete list before it
                // is sent. A null Items collection makes Select throw ArgumentNullException, which
                // the catch turns into UnknownError with the PermissionError type.
                var request = new UpdateBsUserSubscriptionRequest
                {
                    BusinessId = updateSubscription.BusinessId,
                    Items = updateSubscription.Items.Select(x => new BsUserSubscriptionDto
                    {
                        UserId = x.UserId,
                        SubscriptionId = x.SubscriptionId,
                    }).ToList()
                };

                // One call carries every user and subscription pair for the business in a single
                // request.
                var response = await businessUsersClient.UpdateSubscriptionAsync(request);

                if (response.Success)
                {
                    result.Success = true;
                    result.Data = response.Data;
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(UpdateBusinessUserSubscriptionAsync));
            }
            return result;
        }

        /// <summary>
        /// The users of every business in scope, one entry each; no business or paging is sent.
        /// </summary>
        public async Task<ApiResponseBase<IEnumerable<BusinessExtensionDto>>> GetExtensions()
        {
            var result = new ApiResponseBase<IEnumerable<BusinessExtensionDto>>();
            try
            {
                // No business filter, page number or page size is sent, so the client applies its
                // own scope and paging defaults.
                var response = await businessUsersClient.BusinessUsersGetAsync(null, null, null);
                if (response.Success)
                {
                    result.Success = true;
                    // ToList evaluates immediately, giving exactly one entry per returned item at
                    // the time of the call.
                    result.Data = response.Data.Items.Select(_ => new BusinessExtensionDto()).ToList();
                }
                else
                    result.Error = await errorMapperService.Map(response.Error);
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(GetExtensions));
            }
            return result;
        }
    }
}
