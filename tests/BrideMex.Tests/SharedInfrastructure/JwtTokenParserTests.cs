/*
 * Tests that the JWT extensions read claims from a token built here. Token writes an unsigned
 * token with a fixed issuer and expiry and the given claims. The tests then check the typed fields
 * that Parse produces, the defaults for a blank token, the extra expiry claim that GetClaims adds,
 * and the short form that ParseTemporaryToken reads.
 */
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using BrideMex.Account.Domain.Enums;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Tests.SharedInfrastructure;

public class JwtTokenParserTests
{
    private static readonly DateTime Expiry = new(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);

    /// <summary>
    /// Only the issuer, the claims and the expiry are set; the token carries no signing
    /// credentials.
    /// </summary>
    private static string Token(params (string Type, string Value)[] claims) => new JwtSecurityTokenHandler().WriteToken(
        new JwtSecurityToken("bridemex", claims: claims.Select(c => new Claim(c.Type, c.Value)), expires: Expiry));

    [Theory]
    [InlineData("business", UserType.Business)]
    [InlineData("nobody", UserType.Subscriber)]
    public void Parse_ReadsTheClaims(string userType, UserType expected)
    {
        // "upn" is expected to become the numeric UserId, and "True" is expected to be read as
        // true for IsTemp.
        var token = Token(("upn", "42"), ("is_temp", "True"), ("gpn", "1234"), ("user_type", userType), ("session_id", "s1")).Parse();

        Assert.Equal((42ul, true, "1234", expected, "s1", "bridemex", Expiry),
            (token.UserId, token.IsTemp, token.Gpn, token.UserType, token.SessionId, token.Issuer, token.ExpireAt));
    }

    [Theory]
    [InlineData("")]
    [InlineData("  ")]
    public void BlankToken_GivesDefaultsAndNoClaims(string blank)
    {
        var token = blank.Parse();
        Assert.Equal((0ul, UserType.Subscriber, string.Empty), (token.UserId, token.UserType, token.SessionId));
        // A blank token is expected to give an empty claim list rather than throwing.
        Assert.Empty(JwtTokenParser.GetClaims(blank));
    }

    [Fact]
    public void GetClaims_AddsExpiryInUsCulture()
        => Assert.Contains(JwtTokenParser.GetClaims(Token(("upn", "1"))), c => c.Type == "parsed_exp" && c.Value == Expiry.ToString(CultureInfo.GetCultureInfo("en-US")));

    [Fact]
    public void ParseTemporaryToken_ReadsFlagAndLifetime()
    {
        // The flag is written in lower case here, while Parse_ReadsTheClaims uses "True", so both
        // spellings are covered.
        var token = JwtTokenParser.ParseTemporaryToken(Token(("is_temp", "true")));
        Assert.Equal((true, "bridemex", Expiry), (token.IsTemp, token.Issuer, token.ExpireAt));
    }
}
