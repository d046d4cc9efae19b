/*
 * Tests that a real service for ordering and pricing numbers behaves correctly when it talks
 * through the SDK client to the fake backend. Service builds the whole chain: the number-orders
 * client, an error mapper, and the message service those share, all over one backend. One test
 * checks the outgoing request body as well as the reply. The other serves a failure and checks
 * that it comes back as a mapped error with its message filled in.
 */
using System.Net;
using System.Text.Json.Nodes;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrideMex.Tests.SharedInfrastructure;

/// <summary>A real backend service through the SDK clients, against answers the fake backend serves.</summary>
public class DidNumberOrdersServiceTests
{
    /// <summary>
    /// The error-message service is built over the same backend, so any error lookup made during a
    /// test is also answered by that test's lambda.
    /// </summary>
    private static DidNumberOrdersService Service(FakeBackend backend) => new(new DidNumbersOrdersClient(backend),
        new ErrorMapperService(ErrorMessageServiceTests.Service(backend)), NullLogger<DidNumberOrdersService>.Instance);

    [Fact]
    public async Task PriceDetails_SendsEachMonthAsItsPeriod_AndReadsTheQuote()
    {
        // Every request gets this quote; the list has one item even though three are asked for,
        // because the test reads back only the first one.
        var backend = new FakeBackend(_ => (HttpStatusCode.OK,
            """{"success":true,"data":{"currency":"EUR","totalPrice":9.5,"items":[{"didId":7,"phoneNumber":"+3120"}]}}"""));
        var result = await Service(backend).GetDidNumberPriceDetailsAsync(new DidNumberPriceDetailsRequestDto
        {
            Currency = "EUR",
            DidList = [new() { DidId = 7, Month = 3 }, new() { DidId = 8, Month = 9 }, new() { DidId = 9, Month = 1 }]
        });

        Assert.Equal((true, 9.5m, "+3120"), (result.Success, result.Data.TotalPrice, result.Data.Items[0].PhoneNumber));
        // The request body is parsed as JSON so that the period each number was sent with can be
        // read from it, in request order.
        var periods = JsonNode.Parse(backend.Requests[0].Body!)!["didList"]!.AsArray().Select(item => (int)item!["period"]!);
        // Months 3 and 9 are expected to go out unchanged as periods, while month 1 is expected to
        // go out as period 12.
        Assert.Equal([3, 9, 12], periods);
    }

    [Fact]
    public async Task FailedAnswer_BecomesAMappedError()
    {
        // Requests are answered by path: the error-message lookup gets the message table, and
        // every other request gets a 400 with error code 1002003 and a value for "number".
        var backend = new FakeBackend(request => request.RequestUri!.AbsolutePath.EndsWith("error-messages")
            ? (HttpStatusCode.OK, ErrorMessageServiceTests.Messages)
            : (HttpStatusCode.BadRequest, """{"success":false,"error":{"type":1,"code":1002003,"values":{"number":"+31"}}}"""));

        var result = await Service(backend).GetOptionsAsync();

        // The code 1002003 is looked up as "01_002_003", and the "__number__" placeholder is
        // filled from the error's values, which gives "No credit for +31".
        Assert.Equal((false, 1_002_003, "No credit for +31"), (result.Success, result.Error.Code, result.Error.Message));
    }
}
