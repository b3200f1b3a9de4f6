/*
 * Snapshot of the calling user's identity and admin flags, filled either through the
 * required-member initializer or from a ClaimsPrincipal by extension readers. Equality is by value
 * over every property, with partner organization ids compared element by element. The == and !=
 * operators go through the same check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Models;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public class InvokingUser : IEquatable<InvokingUser>
{
    /// <summary>
    /// This empty default never survives an initializer, since required forces every object
    /// initializer to set the property.
    /// </summary>
    public required int[] PartnerOrganizationIds { get; init; } = Array.Empty<int>();

    public InvokingUser()
    {
    }

    /// <summary>
    /// SetsRequiredMembers lets callers use this constructor without an initializer; any missing
    /// string claim becomes an empty string rather than null.
    /// </summary>
    [SetsRequiredMembers]
    public InvokingUser(ClaimsPrincipal principal)
    {
        UserId = principal.GetUserIdClaim() ?? "";
        ClientId = principal.GetClientIdClaim() ?? "";
        UserName = principal.GetUserNameClaim() ?? "";

        IsAdmin = principal.IsAdmin();
        IsSystemAdmin = principal.IsSystemAdmin();
        IsOrganizationAdmin = principal.IsOrganizationAdmin();
        IsPartnerAdmin = principal.IsPartnerAdmin();
        PartnerOrganizationIds = principal.GetPartnerOrganizationIds();
    }

    public required string UserId { get; init; }
    public required string ClientId { get; init; }
    public required string UserName { get; init; }
    public required bool IsAdmin { get; init; }
    public required bool IsPartnerAdmin { get; init; }
    public required bool IsSystemAdmin { get; init; }
    public required bool IsOrganizationAdmin { get; init; }

    public bool Equals(InvokingUser? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;
        return UserId == other.UserId && ClientId == other.ClientId && UserName == other.UserName && IsAdmin == other.IsAdmin && IsPartnerAdmin == other.IsPartnerAdmin && IsSystemAdmin == other.IsSystemAdmin && IsOrganizationAdmin == other.IsOrganizationAdmin && PartnerOrganizationIds.SequenceEqual(other.PartnerOrganizationIds);
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // This exact type check means an instance of a derived type never equals a plain
        // InvokingUser, which keeps Equals symmetric.
        if (obj.GetType() != GetType()) return false;
        return Equals((InvokingUser)obj);
    }

    /// <summary>
    /// The array goes in element by element, so two users that are equal by SequenceEqual hash
    /// the same even when held in different arrays.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(HashCode.Combine(UserId, ClientId, UserName, IsAdmin, IsPartnerAdmin, IsSystemAdmin, IsOrganizationAdmin));
        foreach (var id in PartnerOrganizationIds) hash.Add(id);
        return hash.ToHashCode();
    }

    public static bool operator ==(InvokingUser? left, InvokingUser? right)
    {
        // The static object.Equals returns true for two nulls and false for one null; otherwise it
        // calls the overridden Equals(object).
        return Equals(left, right);
    }

    public static bool operator !=(InvokingUser? left, InvokingUser? right)
    {
        return !Equals(left, right);
    }

    [UsedImplicitly]
    public static InvokingUser SystemAdminUser => new InvokingUser
        {
            IsSystemAdmin = true,
            UserId = "",
            IsPartnerAdmin = false,
            PartnerOrganizationIds = Array.Empty<int>(),
            ClientId = "",
            IsAdmin = false,
            IsOrganizationAdmin = false,
            UserName = ""
        };
}
