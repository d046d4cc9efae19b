using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.ClientSdk.Customer.V1;
using RESTCountries.NET.Services;
using BrideMex.Shared.Infrastructure.Extensions;
using CallType = BrideMex.ClientSdk.Customer.V1.CallType;

namespace BrideMex.Shared.Infrastructure.Services;

/// <summary>
/// Provides services for managing and retrieving call history and recent call information for authenticated users.
/// </summary>
/// <remarks>CallService acts as a wrapper around the underlying call client and error mapping services, offering
/// methods to retrieve call history with filtering, pagination, and error handling. All methods return standardized
/// response objects that include success status, error details, and pagination metadata where applicable.
/// This class is typically used as a backend service layer in applications
/// that require access to user call logs and history.</remarks>
public class CallService(
    ICallClient callClient,
    IErrorMapperService errorMapperService,
    ILogger<CallService> logger) : ICallService
{
    private readonly ICallClient _callClient = callClient;
    private readonly IErrorMapperService _errorMapperService = errorMapperService;
    private readonly ILogger<CallService> _logger = logger;

    /// <summary>
    /// Gets the call history for the authenticated account.
    /// </summary>
    /// <returns>A list of call history records
    /// </returns>
    public async Task<ApiResponseBase<PaginatedResponse<CallHistoryModel>>> GetCallHistoryFilterAsync(
        CallHistoryRequestFilter request, CancellationToken cancellationToken = default)
    {
        var response = new ApiResponseBase<PaginatedResponse<CallHistoryModel>>();
        try
        {
            // The request's list is not modified; the spread below builds a new collection, so the
            // caller's filter keeps only the values it sent.
            var _terminateCause = request.TerminateCause;
            // The filter value MakeSuccessfulCalls is a display-side name; the history endpoint
            // reports answered calls as "ANSWERED", so that raw cause is appended to the list sent
            // to the client. MapCallHistoryItems maps "ANSWERED" back, keeping the filter and the
            // displayed value symmetric.
            if (request.TerminateCause.Contains(TerminateCauseType.MakeSuccessfulCalls.ToString()))
                _terminateCause = [.. _terminateCause, "ANSWERED"];
            var callHistoryListResponse = await _callClient.HistoryAsync(
                pageNumber: request.PageNumber
                , pageSize: request.PageSize
                , fromDate: request.FromDate,
                toDate: request.ToDate,
                callerId: request.CallerId,
                callerIdQueryType: request.CallerIdQueryType.ToString(),
                destination: request.Destination,
                destinationQueryType: request.DestinationQueryType.ToString(),
                terminateCauses: _terminateCause,
                callTypes: request.CallTypes.Select(ct => (CallType)ct).ToList(),
                direction: request.Direction,
                participantNumber: request.ParticipantNumber,
                cancellationToken);

            // A failed client response is mapped to an error and Success stays false; only thrown
            // exceptions reach the catch block and are logged.
            if (!callHistoryListResponse.Success)
                response.Error = await _errorMapperService
                                             .Map(callHistoryListResponse.Error);
            else
            {
                response.Success = true;
                // Items starts empty and TotalCount comes from the server, so TotalCount is the
                // total across all pages while Items holds only the current page.
                response.Data = new PaginatedResponse<CallHistoryModel>
                {
                    Items = [],
                    TotalCount = callHistoryListResponse.Data.TotalCount
                };
                // Cancellation is checked only after the remote call and again per item, so a
                // cancelled request ends in the catch block and is reported as an exception
                // result, not as partial data.
                cancellationToken.ThrowIfCancellationRequested();

                MapCallHistoryItems(callHistoryListResponse, response, cancellationToken);
            }
        }
        catch (Exception ex)
        {
            // Any exception, including cancellation, is turned into an error result here and
            // logged, so the method always returns a response instead of throwing.
            response.SetExceptionResult(ex);
            _logger.LogServiceException(ex, response.Error, nameof(GetCallHistoryFilterAsync));
        }

        return response;
    }

    /// <summary>
    /// Retrieves the most recent call history entries for either incoming and outgoing calls.
    /// </summary>
    /// <returns>An ApiResponseBase object containing a list of CallHistoryModel instances representing the most recent calls.</returns>
    public async Task<ApiResponseBase<List<CallHistoryModel>>> GetLastCallHistory()
    {
        var response = new ApiResponseBase<List<CallHistoryModel>>();
        try
        {
            // Only the first 100 incoming and outgoing records are fetched; no date or cause
            // filter is applied and no cancellation token is passed.
            var callHistoryListResponse = await _callClient.HistoryAsync(
                pageNumber: 1, pageSize: 100, callTypes: [CallType.Incoming, CallType.Outgoing]);

            if (!callHistoryListResponse.Success)
                response.Error = await _errorMapperService
                    .Map(callHistoryListResponse.Error);
            else
            {
                response.Success = true;
                // When the payload has no data, Success stays true and Data is left unset, so
                // callers must handle a successful response with no list.
                if (callHistoryListResponse.Data?.Items.ToList() is not List<GetCallHistoryListItemResultDto> callHistory)
                    return response;
                // Data must be set before MapRecentCalls, which appends to it directly.
                response.Data = [];
                MapRecentCalls(callHistory, response);
            }
        }
        catch (Exception ex)
        {
            response.SetExceptionResult(ex);
            _logger.LogServiceException(ex, response.Error, nameof(GetLastCallHistory));
        }

        return response;
    }

    /// <summary>
    /// Maps the items from a call history list response to a strongly-typed collection of CallHistoryModel objects and outputs them to the specified API response.
    /// </summary>
    /// <remarks>Phone numbers in the CallerId and Destination fields are formatted to a standard phone number
    /// format. If either CallerId or Destination is null in the source, an empty string is assigned to the corresponding
    /// property in the response model.</remarks>
    /// <param name="callHistoryListResponse">The response object containing the list of call history items to be mapped. Cannot be null.</param>
    /// <param name="response">The API response object to which the mapped call history models will be added. Cannot be null.</param>
    private static void MapCallHistoryItems(Response<GetCallHistoryListResultDto, GetCallHistoryListErrorCodes> callHistoryListResponse, ApiResponseBase<PaginatedResponse<CallHistoryModel>> response, CancellationToken cancellationToken = default)
    {
        foreach (var item in callHistoryListResponse.Data.Items)
        {
            cancellationToken.ThrowIfCancellationRequested();
            response.Data.Items
                .Add(new CallHistoryModel
                {
                    CallerId = item.CallerId?.ToPhoneNumberFormat() ?? string.Empty,
                    Destination = item.Destination?.ToPhoneNumberFormat() ?? string.Empty,
                    Location = DetectCountryOfCallHistoryRecord(item),
                    Did = item.Did,
                    Duration = item.Duration,
                    Direction = item.Direction ?? string.Empty,
                    Rate = item.Rate,
                    TerminateCause = item.TerminateCause == "ANSWERED" ? TerminateCauseType.MakeSuccessfulCalls.ToString() : item.TerminateCause ?? string.Empty,
                    StartDate = item.StartDate.DateTime,
                    SessionBill = item.SessionBill,
                    Currency = item.Currency,
                    CallType = (Account.Domain.Enums.CallType)item.Type,
                });
        }
    }

    /// <summary>
    /// Determines the country associated with the destination phone number in a call history record.
    /// </summary>
    /// <remarks>This method uses the item's direction to select the appropriate phone number for analysis and
    /// attempts to map it to a country name. If the direction is not specified, the destination number is used by
    /// default.</remarks>
    /// <param name="item">The call history record containing phone numbers, call direction, and identifier information used to determine the
    /// destination country.</param>
    /// <returns>A string containing the name of the detected country if available, "GPN" for a GPN number; otherwise, null.</returns>
    private static string? DetectCountryOfCallHistoryRecord(GetCallHistoryListItemResultDto item)
    {
        // For incoming calls the remote party is the caller, so the country comes from CallerId;
        // any other direction, including null or empty, uses Destination. The comparison ignores
        // case, so "incoming" and "Incoming" both match.
        var phoneNumber = (item.Direction ?? string.Empty).Equals(CallDirectionType.Incoming.ToString(), StringComparison.OrdinalIgnoreCase)
            ? item.CallerId
            : item.Destination;
        // A missing number yields a null Location rather than an error, so one incomplete record
        // never fails the whole page.
        if (phoneNumber.IsNullOrWhiteSpace())
            return null;
        else if (phoneNumber.IsValidGpn())
            return "GPN";
        else
        {
            var countryCode = phoneNumber.GetCountryCode();
            // An unknown or unmatched country code gives null through the conditional access
            // instead of throwing.
            return RestCountriesService.GetCountryByCode(countryCode)?.Name.Common;
        }
    }

    /// <summary>
    /// Maps the items from the specified call history list to a collection of recent call models and adds them to the response.
    /// </summary>
    /// <remarks>This method appends all items from <paramref name="responseCallHistory"/> to the existing
    /// collection in the response. If <paramref name="responseCallHistory"/> contains no items, no changes
    /// are made to the response.</remarks>
    /// <param name="responseCallHistory">The list of call history items to be mapped. Each item is converted to a recent call model. Cannot be null.</param>
    /// <param name="response">The response object that receives the mapped recent call models. The Data property must not be null.</param>
    private static void MapRecentCalls(List<GetCallHistoryListItemResultDto> responseCallHistory, ApiResponseBase<List<CallHistoryModel>> response)
    {
        // Unlike the filtered history, recent calls keep raw numbers and raw terminate causes and
        // carry no Location.
        foreach (var item in responseCallHistory)
        {
            response.Data.Add(
                new CallHistoryModel
                {
                    CallerId = item.CallerId ?? string.Empty,
                    Destination = item.Destination ?? string.Empty,
                    Did = item.Did,
                    Duration = item.Duration,
                    Direction = item.Direction ?? string.Empty,
                    Rate = item.Rate,
                    TerminateCause = item.TerminateCause ?? string.Empty,
                    StartDate = item.StartDate.DateTime,
                    SessionBill = item.SessionBill,
                    Currency = item.Currency,
                    CallType = (Account.Domain.Enums.CallType)item.Type,
                }
            );
        }
    }
}
