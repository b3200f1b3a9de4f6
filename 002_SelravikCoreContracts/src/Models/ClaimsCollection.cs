/*
 * Wraps a string-to-string dictionary of claim types and values, built empty, from Claim objects,
 * from an existing dictionary, or from bare names that each get the value "true". Key lookups use
 * the dictionary's own comparer, while the value check compares key and value with ordinal string
 * equality. A dictionary passed in, and the one ToDictionary returns, are the same instance as the
 * internal store, so changes made on either side show in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Selravik.Core.Contracts.Models;

public class ClaimsCollection
{
    private const string DefaultClaimValue = "true";

    private readonly IDictionary<string, string> _claims;

    public ClaimsCollection()
    {
        _claims = new Dictionary<string, string>();
    }

    public ClaimsCollection(ICollection<Claim> claims)
    {
        // ToDictionary throws when two claims share a type, so repeated claim types cannot be
        // loaded this way.
        _claims = claims.ToDictionary(x => x.Type, x => x.Value);
    }

    public ClaimsCollection(IDictionary<string, string> claims)
    {
        _claims = claims;
    }

    public static ClaimsCollection CreateWithDefaultClaimValue(params string[] claims)
    {
        return new ClaimsCollection(claims);
    }

    private ClaimsCollection(params string[] claims)
    {
        // Distinct runs first, so ("a", "a", "b") becomes a: "true", b: "true" instead of
        // throwing.
        _claims = claims.Distinct().ToDictionary(x => x, _ => DefaultClaimValue);
    }

    public void Add(string claim, string value = DefaultClaimValue)
    {
        // Throws on an existing key, whereas TryAdd keeps the current value.
        _claims.Add(claim, value);
    }

    public void TryAdd(string claim, string value = DefaultClaimValue)
    {
        if (!_claims.ContainsKey(claim))
        {
            _claims.Add(claim, value);
        }
    }

    public void Remove(string claim)
    {
        _claims.Remove(claim);
    }

    public bool HasClaim(string claim)
    {
        return _claims.ContainsKey(claim);
    }

    public bool HasClaim(string claim, string value)
    {
        return _claims.Any(x => x.Key == claim && x.Value == value);
    }

    public bool HasAnyClaim(IEnumerable<string> claims)
    {
        // Checks keys only; an empty sequence gives false.
        return claims.Any(HasClaim);
    }

    public string this[string claim] => _claims[claim];

    public IDictionary<string, string> ToDictionary()
    {
        return _claims;
    }

    public override string ToString()
    {
        // Each pair prints as "[key, value]".
        return string.Join(", ", _claims);
    }

    public string KeysToString()
    {
        return string.Join(", ", _claims.Select(c => c.Key).OrderBy(s => s));
    }
}
