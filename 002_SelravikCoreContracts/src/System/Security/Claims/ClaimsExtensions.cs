/*
 * Extension methods that read claim values from a ClaimsPrincipal by short claim type. Most
 * getters delegate to the public GetClaimValue, which picks the first claim whose short name
 * matches and returns its Value, or null. Flag checks instead use HasClaim with the literal value
 * "true". The organization id lists pass the raw claim string to ArrayHelper.StringToArray<int>.
 */
using System;
using System.Linq;
using Selravik.Core.Contracts.Attributes;
using Selravik.Core.Contracts.Helpers;

namespace System.Security.Claims
{
    public static class ClaimsExtensions
    {
        private const string ShortNameProperty = "http://schemas.xmlsoap.org/ws/2005/05/identity/claimproperties/ShortTypeName";

        /// <summary>
        /// Falls back to the full Type when the claim has no ShortTypeName property, so unmapped
        /// claims still match on their plain type.
        /// </summary>
        public static string GetShortTypeName(this Claim claim)
        {
            if (!claim.Properties.TryGetValue(ShortNameProperty, out var shortName))
            {
                return claim.Type;
            }

            return shortName;
        }

        /// <summary>
        /// If parsing fails, the inner method returns the string Value, so a cast to a non-string T
        /// then throws InvalidCastException.
        /// </summary>
        public static T GetValue<T>(this Claim claim)
        {
            return (T)claim.GetClaimValue(typeof(T));
        }

        public static string GetUserIdClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("sub");
        }

        public static string GetUserFirstNameClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("given_name");
        }

        public static string GetUserLastNameClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("family_name");
        }

        public static string GetUserNameClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("name");
        }

        public static string GetUserCultureClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("user_culture");
        }

        /// <summary>
        /// Returns the user culture claim, or "en" if it is not found.
        /// </summary>
        public static string GetUserCultureClaimOrDefault(this ClaimsPrincipal p)
        {
            // Only a missing claim yields "en"; a claim with an empty value returns the empty
            // string.
            return p.GetClaimValue("user_culture") ?? "en";
        }

        public static string GetAuthorizationIdClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("oi_au_id");
        }

        public static string GetClientIdClaim(this ClaimsPrincipal p)
        {
            return p.GetClaimValue("client_id");
        }

        public static bool IsSystemAdmin(this ClaimsPrincipal user)
        {
            // HasClaim compares the claim's Type, not the short name used elsewhere, and matches
            // the value ordinally, so "True" does not count.
            return user.HasClaim("is_sys_admin", "true");
        }

        public static bool IsOrganizationAdmin(this ClaimsPrincipal user)
        {
            return user.HasClaim("is_org_admin", "true");
        }

        public static bool IsAdmin(this ClaimsPrincipal user)
        {
            return user.HasClaim("is_admin", "true");
        }

        public static bool IsPartnerAdmin(this ClaimsPrincipal user)
        {
            return user.HasClaim("is_partner_admin", "true");
        }

        public static int[] GetPartnerOrganizationIds(this ClaimsPrincipal user)
        {
            // The input is the raw claim string, which is null when the claim is absent.
            return ArrayHelper.StringToArray<int>(user.GetClaimValue("partner_organization_ids"));
        }

        public static int[] GetOrganizationIds(this ClaimsPrincipal p)
        {
            return ArrayHelper.StringToArray<int>(p.GetClaimValue("organization_ids"));
        }

        public static bool IsSystemProcess(this ClaimsPrincipal user)
        {
            return user.HasClaim("is_system_process", "true");
        }

        public static string GetClaimValue(this ClaimsPrincipal principal, string claimType)
        {
            // When several claims share a short name, only the first one is used; the name
            // comparison is ordinal and case-sensitive.
            var claim = principal.Claims.FirstOrDefault(x => x.GetShortTypeName() == claimType);

            if (claim == null)
            {
                return null;
            }

            // Asking for string skips every parse branch, so the raw Value comes back unchanged.
            return claim.GetValue<string>();
        }

        private static object GetClaimValue(this Claim claim, Type type)
        {
            // Each branch needs both a type match and a successful parse; for example, int with
            // "12" returns 12, while int with "x" falls through to the string.
            if (typeof(bool) == type && bool.TryParse(claim.Value, out bool parsedBool))
            {
                return parsedBool;
            }

            if (typeof(double) == type && double.TryParse(claim.Value, out double parsedDouble))
            {
                return parsedDouble;
            }

            if (typeof(int) == type && int.TryParse(claim.Value, out int parsedInt))
            {
                return parsedInt;
            }

            if (typeof(long) == type && long.TryParse(claim.Value, out long parsedLong))
            {
                return parsedLong;
            }

            return claim.Value;
        }
    }
}
