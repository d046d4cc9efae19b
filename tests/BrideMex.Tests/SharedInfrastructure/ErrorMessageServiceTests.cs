/*
 * Tests how error messages are looked up from a table fetched through the SDK client, and how
 * backend errors are turned into frontend errors using that lookup. Messages is the shared table
 * that the other test files serve as well. Service lets a test pass in its own storage, so that a
 * stored list can stand in when the backend refuses. A lookup is expected to try the exact code
 * first, then a generic code, then the default message. If none of these exists, the result is an
 * empty string.
 */
using System.Net;
using BrideMex.Account.Domain.Enums;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrideMex.Tests.SharedInfrastructure;

public class ErrorMessageServiceTests
{
    /// <summary>
    /// Keys are codes written as underscore-separated groups; "__name__" marks a placeholder that
    /// is filled from the values passed with the lookup.
    /// </summary>
    internal const string Messages = """
        {"success":true,"data":{"01_002_003":"No credit for __number__","00_000_004":"Try again","default_error_message":"Oops __x__"}}
        """;

    internal static ErrorMessageService Service(FakeBackend backend, MemoryStorage? storage = null) => new(
        new ErrorMessagesClient(backend), storage ?? new MemoryStorage(), NullLogger<ErrorMessageService>.Instance, ClientType.Web);

    /// <summary>
    /// "07_008_004" has no entry of its own but ends like "00_000_004", so it gets "Try again";
    /// "07_008_009" matches neither and gets the default message, which is expected back with its
    /// placeholder still unfilled.
    /// </summary>
    [Theory]
    [InlineData("01_002_003", "No credit for +31")]
    [InlineData("07_008_004", "Try again")]
    [InlineData("07_008_009", "Oops __x__")]
    public async Task KnownCode_ThenGenericCode_ThenDefault(string code, string expected)
    {
        var backend = new FakeBackend(_ => (HttpStatusCode.OK, Messages));
        var message = await Service(backend).GetMessageAsync(code, new Dictionary<string, string> { ["number"] = "+31", ["x"] = "y" });

        Assert.Equal(expected, message);
    }

    [Fact]
    public async Task FailedLookup_FallsBackToStoredList()
    {
        var storage = new MemoryStorage();
        // The stored list uses the key "ErrorMessages" and is what the service is expected to read
        // when the fetch fails.
        storage.Set("ErrorMessages", new Dictionary<string, string> { ["01_002_003"] = "Stored" });
        var backend = new FakeBackend(_ => (HttpStatusCode.BadRequest, """{"success":false,"error":{"code":1}}"""));

        Assert.Equal("Stored", await Service(backend, storage).GetMessageAsync("01_002_003", null!));
    }

    [Fact]
    public async Task UnreachableServer_GivesEmptyMessage()
        => Assert.Equal(string.Empty, await Service(new FakeBackend(_ => (HttpStatusCode.BadGateway, ""))).GetMessageAsync("01_002_003", null!));
}

public class ErrorMapperServiceTests
{
    /// <summary>
    /// An empty enum is enough here, because each test casts a plain integer to it as the error
    /// code.
    /// </summary>
    private enum Codes { }

    /// <summary>
    /// Error types are expected to map to the frontend type with the same name, and code 9 is
    /// expected to fall back to the default message.
    /// </summary>
    [Theory]
    [InlineData(1_002_003, ErrorType.PermissionError, FrontendErrorType.PermissionError, "No credit for +31")]
    [InlineData(9, ErrorType.OtherError, FrontendErrorType.OtherError, "Oops __x__")]
    public async Task Map_LooksUpTheFormattedCode(int code, ErrorType type, FrontendErrorType frontendType, string expected)
    {
        var mapper = new ErrorMapperService(ErrorMessageServiceTests.Service(new FakeBackend(_ => (HttpStatusCode.OK, ErrorMessageServiceTests.Messages))));
        var error = await mapper.Map(new Error<Codes> { Code = (Codes)code, Type = type, Values = new() { ["number"] = "+31" } });

        Assert.Equal((code, frontendType, expected), (error.Code, error.Type, error.Message));
    }

    [Fact]
    public async Task Map_WithNoMessagesAtAll_GivesEmptyMessage()
    {
        // The table is empty, so there is neither a default nor a generic entry, and the mapped
        // message is expected to be empty.
        var mapper = new ErrorMapperService(ErrorMessageServiceTests.Service(new FakeBackend(_ => (HttpStatusCode.OK, """{"success":true,"data":{}}"""))));
        Assert.Equal(string.Empty, (await mapper.Map(new Error<Codes> { Code = (Codes)1_002_003 })).Message);
    }
}
