/*
 * Action carrying the signed-in user's claims, read by the token reducer.
 */
using System.Security.Claims;

namespace BrideMex.Web.Infrastructure.Stores.Token;

public record LoginAction(IEnumerable<Claim> Claims);
