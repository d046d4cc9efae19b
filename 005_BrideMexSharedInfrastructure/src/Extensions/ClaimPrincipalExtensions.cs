/*
 * Reports whether the principal's first is_temp claim is true; with no such claim the result is
 * false.
 */
using System.Security.Claims;

namespace BrideMex.Shared.Infrastructure.Extensions;

public static class ClaimPrincipalExtensions
{
    public static bool IsTemp(this ClaimsPrincipal principal)
    {
        var isTempClaim = principal.Claims.FirstOrDefault(a => a.Type == "is_temp");
        if(isTempClaim == null)
            return false;
        
        // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace; any
        // other value throws FormatException.
        return bool.Parse(isTempClaim.Value);
    }
}
