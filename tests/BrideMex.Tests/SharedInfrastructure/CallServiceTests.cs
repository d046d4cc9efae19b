/*
 * Tests that CallService widens the MakeSuccessfulCalls filter into a terminateCauses=ANSWERED
 * query. It also tests that the ANSWERED cause in the reply is mapped back to that filter name,
 * and that the location is filled in. A recording fake backend serves one fixed JSON page.
 */
using System.Net;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrideMex.Tests.SharedInfrastructure;

public class CallServiceTests
{
    [Fact]
    public async Task MakeSuccessfulCallsFilter_AlsoAsksForAnswered_AndMapsItBack()
    {
        // Every request gets this reply, and each request is recorded so its query can be checked.
        var backend = new FakeBackend(_ => (HttpStatusCode.OK, """
            {"success":true,"data":{"totalCount":31,"items":[{"callerId":"+31201234567","destination":"9001",
            "direction":"Incoming","terminateCause":"ANSWERED","did":"","currency":"EUR","type":2}]}}
            """));
        var service = new CallService(new CallClient(backend),
            new ErrorMapperService(ErrorMessageServiceTests.Service(backend)), NullLogger<CallService>.Instance);
        var filter = new CallHistoryRequestFilter { TerminateCause = [TerminateCauseType.MakeSuccessfulCalls.ToString()] };

        var result = await service.GetCallHistoryFilterAsync(filter);

        // The backend must have been asked for ANSWERED, though the caller passed only
        // MakeSuccessfulCalls.
        Assert.Contains("terminateCauses=ANSWERED", backend.Requests[0].Request.RequestUri!.Query);
        // The caller's filter object must still hold just its one entry after the call.
        Assert.Single(filter.TerminateCause);
        var call = Assert.Single(result.Data.Items);
        // The total comes from the reply, ANSWERED reads back as MakeSuccessfulCalls, and the +31
        // number gives Netherlands.
        Assert.Equal((31, "MakeSuccessfulCalls", "Netherlands"), (result.Data.TotalCount, call.TerminateCause, call.Location));
    }
}
