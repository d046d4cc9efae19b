/*
 * Imitates the referral invitation-code service by waiting briefly and then returning canned
 * responses from ReferralFakeData. Listing, creating, editing and deleting codes keep no state in
 * this class, so any persistence depends on the fake data methods.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeInvitationCodesService : IInvitationCodesService
{
    /// <summary>
    /// The filter and commission list are not used, so the same code list comes back for any
    /// filter.
    /// </summary>
    public async Task<ApiResponseBase<List<InvitationCode>>> GetInvitationCodesAsync(
        OverviewFilter filter,
        List<CommissionScheme> commissions)
    {
        await Task.Delay(500);
        return ReferralFakeData.GetInvitationCodes();
    }

    public async Task<ApiResponseBase<QueryAvailabilityResponse>> GetAvailabilityRequestAsync(string code, CancellationTokenSource cts)
    {
        try
        {
            // Unlike the other methods, this wait lasts a full second and can be cut short through
            // cts.
            await Task.Delay(1000, cts.Token);
            return ReferralFakeData.GetAvailabilityRequestResponse(code);
        }
        catch
        {
            // Cancellation throws during the delay and lands here, as does any exception from the
            // fake data, and both become a plain failed response with no data.
            return new ApiResponseBase<QueryAvailabilityResponse>
            {
                Success = false
            };
        }
    }

    public async Task<ApiResponseBase<PaginatedResponse<CommissionScheme>>>
        GetCommissionSchemesAsync()
    {
        await Task.Delay(500);
        return ReferralFakeData.GetCommissionSchemeResponse();
    }

    public async Task<ApiResponseBase<NewReferralCodeResponse>>
        SubmitNewCodeAsync(string title, string code, CommissionScheme commission)
    {
        await Task.Delay(500);
        return ReferralFakeData.SubmitNewCodeResponse(title, code, commission);
    }

    public async Task<ApiResponseBase<NewReferralCodeResponse>>
        EditExistedCodeAsync(Guid id, string title, string code, CommissionScheme commission)
    {
        await Task.Delay(500);
        return ReferralFakeData.EditExistedCodeResponse(id, title, code, commission);
    }

    public async Task<ApiResponseBase<DeleteInvitationCodeResponse>> DeleteInvitationCodeAsync(InvitationCode item)
    {
        await Task.Delay(500);
        return ReferralFakeData.DeleteInvitationCodeResponse(item);
    }
}
