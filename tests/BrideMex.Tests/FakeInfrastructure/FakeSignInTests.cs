/*
 * Tests fake sign-in, refresh, sign-up and device registration through the real
 * AuthenticationService and AuthStateProvider. All of them share one in-memory token store. What
 * the fake issues is stored there by the real service and then read back by the state provider as
 * the signed-in user. The claims in the access token are checked, along with the user the state
 * provider reports. The store and a dispatcher that does nothing stand in for the app's storage
 * and Fluxor.
 */
using System.IdentityModel.Tokens.Jwt;
using Fluxor;
using Microsoft.Extensions.Logging.Abstractions;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Shared.FakeInfrastructure.FakeServices;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Tests.SharedInfrastructure;
using BrideMex.Web.FakeInfrastructure.FakeServices;
using BrideMex.Web.Infrastructure.Services;

namespace BrideMex.Tests.FakeInfrastructure;

/// <summary>
/// The fake sign-in through the real AuthenticationService and AuthStateProvider.
/// </summary>
public class FakeSignInTests
{
    /// <summary>
    /// internal so the other fake tests can build their auth service for the same application.
    /// </summary>
    internal static readonly ApplicationOptions ClientPanel = new() { Application = ApplicationType.ClientPanel };
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test starts with an empty store.
    /// </summary>
    private readonly MemoryTokenStore _tokens = new();
    private readonly AuthStateProvider _authState;
    private readonly FakeWebAuthService _auth;
    private readonly AuthenticationService _authentication;

    public FakeSignInTests()
    {
        // The state provider reads the same store the service writes, so a sign-in is visible only
        // if the tokens landed there.
        _authState = new AuthStateProvider(new NoDispatcher(), _tokens);
        var authentication = _authentication = new AuthenticationService(_authState, new MemoryStorage(), new FakeProfileService(),
            new FakeSharedAuthService(ClientPanel), _tokens, new NoDispatcher(), NullLogger<AuthenticationService>.Instance,
            new FakePushNotificationService(), null!, new FakeLogRocketService());
        // The fake web auth wraps the real service, so its Login goes through the real token
        // handling.
        _auth = new FakeWebAuthService(authentication, _tokens, ClientPanel);
    }

    /// <summary>
    /// Rows: the e-mail with "John#1234" signs in 9001 as Personal. The GPN "9002" with "Jahn#1234"
    /// signs in a BusinessOwner. The e-mail written with other casing, with "Jahn#1234", also gives
    /// 9002.
    /// </summary>
    [Theory]
    [InlineData("john@doe.example", "John#1234", "9001", UserType.Personal)]
    [InlineData("9002", "Jahn#1234", "9002", UserType.BusinessOwner)]
    [InlineData("John@Doe.example", "Jahn#1234", "9002", UserType.BusinessOwner)]
    public async Task SignIn_SignsInTheFakeUser(string username, string password, string gpn, UserType userType)
    {
        var result = await _auth.Login(new Authentication { Username = username, Password = password });

        var token = result.Data.AccessToken.Parse();
        // The user id must equal the GPN as a number, and a real sign-in must not give a temporary
        // token.
        Assert.Equal((true, ulong.Parse(gpn), gpn, userType, false), (result.Success, token.UserId, token.Gpn, token.UserType, token.IsTemp));
        Assert.True(token.ExpireAt > DateTime.UtcNow);
        var user = (await _authState.GetAuthenticationStateAsync()).User;
        Assert.True(user.Identity!.IsAuthenticated);
        // The app_id and user_type claims must match the application and the user type.
        Assert.True(user.HasClaim("app_id", nameof(ApplicationType.ClientPanel)) && user.HasClaim("user_type", userType.ToString()));
    }

    [Theory]
    [InlineData("john@doe.example", "wrong")]
    [InlineData("9001", "Jahn#1234")]
    [InlineData("jane@doe.example", "John#1234")]
    public async Task SignIn_WithWrongCredentials_FailsWithAShownError(string username, string password)
    {
        var result = await _auth.Login(new Authentication { Username = username, Password = password });

        // The sign-in page shows the error only for a non-zero code.
        Assert.Equal((false, true), (result.Success, result.Error.Code != 0 && result.Error.Message.Length > 0));
        // A failed sign-in must leave no access token stored.
        Assert.Null(await _tokens.AccessTokenAsync());
    }

    [Fact]
    public async Task Refresh_KeepsTheSameUserSignedIn()
    {
        var signIn = await _auth.Login(new Authentication { Username = "9001", Password = "John#1234" });

        // A separate fake instance refreshes, so the refresh depends only on the tokens passed in.
        var refreshed = await new FakeSharedAuthService(ClientPanel).RefreshTokenAsync(new AccessTokenRenewal
            { AccessToken = signIn.Data.AccessToken, RefreshToken = signIn.Data.RefreshToken });

        var (before, after) = (signIn.Data.AccessToken.Parse(), refreshed.Data.AccessToken.Parse());
        // The user, type and session id must survive the refresh, and the new token must not be
        // temporary.
        Assert.Equal((true, before.UserId, before.UserType, before.SessionId, false),
            (refreshed.Success, after.UserId, after.UserType, after.SessionId, after.IsTemp));
    }

    [Fact]
    public async Task Refresh_OfATokenTheFakeDidNotIssue_Fails()
    {
        // This JWT is well formed but was issued by someone else, unlike the placeholder, which is
        // not a JWT at all; both must be refused.
        var foreign = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken("someone-else", expires: DateTime.UtcNow.AddDays(1)));
        var auth = new FakeSharedAuthService(ClientPanel);

        foreach (var token in new[] { "<ACCESS_TOKEN>", foreign })
            Assert.False((await auth.RefreshTokenAsync(new AccessTokenRenewal { RefreshToken = token })).Success);
    }

    // The sign-up pages log in with the tokens of a verified email or phone code.
    [Fact]
    public async Task SignUpCodes_SignInTheFakeUser()
    {
        var auth = new FakeSharedAuthService(ClientPanel);
        // "123456" is the code the fake accepts.
        var email = (await auth.VerifyEmailOtpAsync("123456")).Data;
        var phone = (await auth.VerifyPhoneOtpAsync("123456", "")).Data;

        foreach (var (access, refresh) in new[] { (email.AccessToken, email.RefreshToken), (phone.AccessToken, phone.RefreshToken) })
        {
            // The store is emptied between the two logins, so the second can't pass on the first
            // one's tokens.
            await _tokens.CleanupAsync();
            // This overload signs in from tokens already issued, as the sign-up pages do.
            await _authentication.Login(access, refresh);
            var user = (await _authState.GetAuthenticationStateAsync()).User;
            Assert.True(user.Identity!.IsAuthenticated && user.HasClaim("gpn", "9001") && user.HasClaim("app_id", nameof(ApplicationType.ClientPanel)));
        }
    }

    [Fact]
    public async Task RegisterDevice_StoresATemporaryTokenThatSignsNoOneIn()
    {
        var result = await _auth.RegisterDeviceAsync("device-1");

        // The access token returned must be the one stored.
        Assert.Equal((true, result.Data.AccessToken), (result.Success, await _tokens.AccessTokenAsync()));
        // A session id is stored as well, and it must be a Guid.
        Assert.True(Guid.TryParse(await _tokens.SessionIdAsync(), out _));
        // A temporary device token is stored, but it must not count as a signed-in user.
        Assert.False((await _authState.GetAuthenticationStateAsync()).User.Identity!.IsAuthenticated);
    }
}

/// <summary>
/// In-memory ITokenStore. Task.FromResult wraps the assignment so each setter completes at once.
/// </summary>
internal sealed class MemoryTokenStore : ITokenStore
{
    private string? _access, _refresh, _session;
    public ValueTask<string?> AccessTokenAsync() => new(_access);
    public ValueTask<string?> RefreshTokenAsync() => new(_refresh);
    public ValueTask<string?> SessionIdAsync() => new(_session);
    public Task SetTokensAsync(string accessToken, string refreshToken) => Task.FromResult((_access, _refresh) = (accessToken, refreshToken));
    public Task SetSessionIdAsync(string sessionId) => Task.FromResult(_session = sessionId);
    /// <summary>
    /// The chained assignment clears all three values.
    /// </summary>
    public Task CleanupAsync() => Task.FromResult(_access = _refresh = _session = null);
}

internal sealed class NoDispatcher : IDispatcher
{
    public event EventHandler<ActionDispatchedEventArgs>? ActionDispatched;
    /// <summary>
    /// Actions are dropped, so no Fluxor state changes during these tests.
    /// </summary>
    public void Dispatch(object action) { }
}
