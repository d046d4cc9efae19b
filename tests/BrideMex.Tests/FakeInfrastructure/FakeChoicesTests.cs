/*
 * Tests that the fake services build their answers from the request instead of returning one fixed
 * reply. A sent SMS shows up in the conversation list. Chosen SIM numbers, years and ports shape
 * the price lines. The number filter type and currency flags change the results. The quoted
 * currency follows the one asked for.
 */
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Shared.FakeInfrastructure.FakeServices;

namespace BrideMex.Tests.FakeInfrastructure;

/// <summary>
/// The fakes answer from what the user chose.
/// </summary>
public class FakeChoicesTests
{
    [Fact]
    public async Task SentSms_IsInTheConversationItWentTo()
    {
        var sms = new FakeUserCloudSimCardsService();
        // The contact is given formatted, and the conversation must keep it in that same form.
        var sent = await sms.SendNewMessage(new SendNewMessageRequest { Id = 1, Contact = "+1 (212) 345-6784", Message = "See you at six" });

        // Single throws unless exactly one listed conversation has the id the send returned.
        var conversation = (await sms.GetConversationsAsync(1)).Data.Items.Single(c => c.ConversationId == sent.Data.ConversationId);
        var messages = await sms.GetConversationMessagesAsync(sent.Data.ConversationId);
        Assert.Equal(("+1 (212) 345-6784", "See you at six", "See you at six"), (conversation.Contact, conversation.LastMessageText, messages.Data.Items[0].Text));
    }

    [Fact]
    public async Task CloudSimPriceLines_CarryTheChosenNumbersYearsAndPorts()
    {
        // The two Guids select two numbers from the fake's own data. The Dedicated/3-year and
        // Shared/2-year choices must carry through to the totals pinned below.
        var result = await new FakeCloudSimCardOrdersService().GetPriceDetailsAsync(new GetCloudSimCardPriceDetailsRequest
        {
            SimCardIdPortType =
            [
                new() { Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E70"), PortType = CloudSimCardPortType.Dedicated, Years = 3 },
                new() { Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E60"), PortType = CloudSimCardPortType.Shared, Years = 2 }
            ]
        });

        // The lines come back in the order the SIM cards were requested.
        Assert.Equal([("+1 71 753 3088", "US", 240m), ("+31 71 482 4146", "NL", 70m)], result.Data.Items.Select(i => (i.PhoneNumber, i.Country, i.TotalPrice)));
    }

    [Theory]
    [InlineData(FilterMatchType.Exact, "31714824146", 1)]
    [InlineData(FilterMatchType.StartsWith, "3171", 6)]
    public async Task CloudSimNumberSearch_MatchesWhatThePageSends(FilterMatchType type, string number, int count)
    {
        var result = await new FakeCloudSimCardOrdersService().GetCloudSimCardsAsync(new GetCloudSimCardsRequest { Number = number, NumberFilterType = type, OriginalCurrency = true });
        Assert.Equal(count, result.Data.Meta.Total);
    }

    /// <summary>
    /// Without OriginalCurrency the list is converted, here to MYR, while the same request with the
    /// flag keeps USD.
    /// </summary>
    [Fact]
    public async Task ConvertedCloudSimList_LeavesTheOriginalCurrencies()
    {
        var fake = new FakeCloudSimCardOrdersService();
        var converted = await fake.GetCloudSimCardsAsync(new GetCloudSimCardsRequest { Country = ["US"] });
        var original = await fake.GetCloudSimCardsAsync(new GetCloudSimCardsRequest { Country = ["US"], OriginalCurrency = true });
        Assert.Equal(("MYR", "USD"), (converted.Data.Items[0].Currency, original.Data.Items[0].Currency));
    }

    /// <summary>
    /// An empty currency falls back to USD at rate 1; "EUR" is quoted at 0.2345.
    /// </summary>
    [Theory]
    [InlineData("", "USD", 1)]
    [InlineData("EUR", "EUR", 0.2345)]
    public async Task VirtualNumberQuote_IsInTheAskedCurrencyLessItsDiscount(string asked, string currency, decimal rate)
    {
        var result = await new FakeDidNumberOrdersService().GetDidNumberPriceDetailsAsync(new DidNumberPriceDetailsRequestDto
        {
            Currency = asked, DidList = [new() { DidId = 1, Month = 3 }, new() { DidId = 5, Month = 6 }]
        });
        Assert.Equal((currency, rate), (result.Data.Currency, result.Data.ExchangeRate));
        Assert.Equal([currency, currency], result.Data.Items.Select(i => i.Currency));
        // Subtotal, discount and total are the same in both rows, so the reported rate does not
        // scale them. Worked: 10% of 92 is 9.2, and 92 − 9.2 = 82.8.
        Assert.Equal((92m, 9.2m, 82.8m), (result.Data.Subtotal, result.Data.Discount, result.Data.TotalPrice));
    }
}
