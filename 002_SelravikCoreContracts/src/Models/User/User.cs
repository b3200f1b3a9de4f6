/*
 * Flat user model; strings default to empty and Claims to a new collection, so only Email,
 * NtAccountName and LockoutEnd start as null.
 */
using System;

namespace Selravik.Core.Contracts.Models.User;

public class User
{
    public string Id { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string Culture { get; set; } = string.Empty;
    public bool TwoFactorSetupPending { get; set; }
    public bool TwoFactorEnabled { get; set; }
    /// <summary>
    /// Set independently of IsDeactivated; nothing here keeps the two flags in step.
    /// </summary>
    public bool IsTemporarilyLockedOrDeactivated { get; set; }
    public DateTimeOffset? LockoutEnd { get; set; }
    public DateTime DateCreated { get; set; }
    public DateTime DateModified { get; set; }
    public ClaimsCollection Claims { get; set; } = new();
    public string? Email { get; set; }
    public bool IsDeactivated { get; set; }
    public string? NtAccountName { get; set; }
    public bool IsValid { get; set; }
    public bool UseMicrosoftLogin { get; set; }
}
