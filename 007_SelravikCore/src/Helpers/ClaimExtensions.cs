/*
 * Reads values from claim sequences by claim type, returning empty results instead of nulls when
 * the claim is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Selravik.Core.Helpers;

/// <summary>
/// Helpers to handle ClaimsPrincipal
/// </summary>
public static class ClaimExtensions
{
    public static string GetClaimValue(this IEnumerable<Claim> claims, string claimType)
    {
        // Type comparison is ordinal and case-sensitive; when several claims share a type, only
        // the first counts.
        var matchingClaim = claims.FirstOrDefault(claim => claim.Type == claimType);

        return matchingClaim?.Value ?? string.Empty;
    }

    public static T[] GetClaimValueArray<T>(this IEnumerable<Claim> claims, string claimType)
    {
        var value = claims.GetClaimValue(claimType);
        if (string.IsNullOrEmpty(value))
            return Array.Empty<T>();

        // A present value must be a JSON array of T, for example ["a","b"] when T is string.
        return JsonHelper.DeserializeFromJson<T[]>(value);
    }

    public static bool HasClaim(this IEnumerable<Claim> claims, string claimType)
    {
        // True only for a value equal to "True" ignoring case; a missing claim or a value such as
        // "1" gives false.
        return string.Equals(claims.GetClaimValue(claimType), bool.TrueString, StringComparison.OrdinalIgnoreCase);
    }
}
