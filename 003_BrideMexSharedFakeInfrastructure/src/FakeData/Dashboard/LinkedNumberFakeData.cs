/*
 * Fakes the flow for linking a phone number to an account. AddPhoneNumberResponse remembers the
 * number and answers as if an OTP had been sent. GetOtpResponse with the right code then appends
 * that number to a static list shared by all callers, and GetAuthorizedNumbersAsync returns that
 * list. The order of calls matters: the number added is the one from the latest
 * AddPhoneNumberResponse call. Delete and reorder only answer success and leave the list as it is.
 */
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;

public static class LinkedNumberFakeData
{
    private static readonly List<LinkedPhoneNumberModel> _phoneNumbers =
    new()
    {
        new LinkedPhoneNumberModel
        {
            Id = 1,
            Number = "+60121234567",
            IsPrimary = true,
            IsCurrentPhone = false,
            Order = 0
        },
        new LinkedPhoneNumberModel
        {
            Id = 2,
            Number = "+12128887766",
            IsPrimary = false,
            IsCurrentPhone = true,
            Order = 1
        }
    };
    private static string _addPhoneNumber = string.Empty;
    
    
    public static ApiResponseBase<OtpResultDto> AddPhoneNumberResponse(string phoneNumber)
    {
        // Overwrites any earlier number, so if two adds happen before verification, only the
        // second number gets linked.
        _addPhoneNumber = phoneNumber;
        
        var data = new OtpResultDto
        {
            RateLimit = new RateLimit
            {
                Count = 10,
                Period = 8500,
                MinimumInterval = 9
            },
            RequestsCount = 5,
            Ttl = 300,
            CreatedAt = DateTime.Now
        };

        return new ApiResponseBase<OtpResultDto>
        {
            Success = true,
            Data = data
        };
    }
    
    public static ApiResponseBase<OtpResponse> GetOtpResponse(string otp)
    {
        if (otp != "123456")
        {
            // A wrong code leaves both the list and the remembered number untouched, so a retry
            // with 123456 still links the number. Error = { ... } has no new, so it sets Code on
            // the Error object the response already holds.
            return new ApiResponseBase<OtpResponse>
            {
                Success = false,
                Error =
                {
                    Code = 13799103,
                }
            };
        }
        
        // With the starting Ids 1 and 2, the first link gets Id 3 and Order 2, since Order is the
        // count before adding. Nothing here removes entries, so Max always has one to read.
        var newId = _phoneNumbers.Max(x => x.Id) + 1;

        _phoneNumbers.Add(new LinkedPhoneNumberModel
        {
            Id = newId,
            Number = _addPhoneNumber,
            IsPrimary = false,
            IsCurrentPhone = false,
            Order = _phoneNumbers.Count
        });

        return new ApiResponseBase<OtpResponse>
        {
            Success = true,
            Data = new OtpResponse()
        };
    }

    public static async Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>> GetAuthorizedNumbersAsync()
    {
        // Waits 300 ms to mimic a network call.
        await Task.Delay(300);
        
        // Items is the stored list itself, not a copy, so later links appear in it, and changes a
        // caller makes to it change the fake's state.
        return new ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>
        {
            Success = true,
            Data = new PaginatedResponse<LinkedPhoneNumberModel>
            {
                TotalCount = _phoneNumbers.Count,
                Items = _phoneNumbers
            }
        };
    }

    public static ApiResponseBase<DeleteLinkedPhoneNumberResponse> DeletePhoneNumberResponse()
    {
        var data = new ApiResponseBase<DeleteLinkedPhoneNumberResponse>
        {
            Success = true,
            Data = new DeleteLinkedPhoneNumberResponse()
        };
        
        return data;
    }

    public static ApiResponseBase<ReorderLinkedPhoneNumbersResponse> UpdatePhoneNumberListResponse()
    {
        var data = new ApiResponseBase<ReorderLinkedPhoneNumbersResponse>
        {
            Success = true,
            Data = new ReorderLinkedPhoneNumbersResponse()
        };
        
        return data;
    }
}
