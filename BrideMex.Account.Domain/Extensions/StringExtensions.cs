/*
 * Instance-style wrappers over string.IsNullOrEmpty and string.IsNullOrWhiteSpace; as extension
 * methods they also work when the string is null.
 */
namespace BrideMex.Account.Domain.Extensions;

public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);

    public static bool IsNullOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);
}
