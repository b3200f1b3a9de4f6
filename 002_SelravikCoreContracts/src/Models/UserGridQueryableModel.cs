#nullable enable
using System;
using System.ComponentModel.DataAnnotations;

namespace Selravik.Core.Contracts.Models
{
    /// <summary>
    /// Record equality compares every property, but Roles is compared by array reference, so two
    /// models with the same role names in separate arrays are not equal. All setters are public, so
    /// the hash code changes after mutation; do not change an instance while it is a key in a hash
    /// set or dictionary.
    /// </summary>
    public record UserGridQueryableModel: IModelWithId<string>
    {
        public string? Id { get; set; }
    
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string? NtAccountNameOrUserName { get; set; }
    
        /// <summary>
        /// Gets or sets the first name of this user.
        /// </summary>
        public string? FirstName { get; set; }
    
        /// <summary>
        /// Gets or sets the last name of this user.
        /// </summary>
        public string? LastName { get; set; }
    
        /// <summary>
        /// Gets or sets the user preffered roles.
        /// </summary>
        public string[] Roles { get; set; } = Array.Empty<string>();

        /// <summary>
        /// Gets or sets language
        /// </summary>
        public string? Language { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this user is an integrated Windows security user.
        /// </summary>
        public bool IsAdUser { get; set; }

        /// <summary>
        /// Gets or sets the number of the two factor state.
        /// </summary>
        public TwoFactorState TwoFactorState { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether this user is deactivated.
        /// </summary>
        public bool IsDeactivated { get; set; }
    
        /// <summary>
        /// Gets or sets the creation time.
        /// </summary>
        public DateTime DateCreated { get; set; }
    
        /// <summary>
        /// Gets or sets the modification time.
        /// </summary>
        public DateTime DateModified { get; set; }
    
        /// <summary>
        /// Gets or sets the last login time from mobile.
        /// </summary>
        public DateTime? LastMobileLoginOn { get; set; }
    
        /// <summary>
        /// Gets or sets the last login time from web.
        /// </summary>
        public DateTime? LastWebLoginOn { get; set; }
    
        /// <summary>
        /// Gets or sets the last login time from desktop client.
        /// </summary>
        public DateTime? LastDesktopLoginOn { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether one uses microsoft account to login.
        /// </summary>
        public bool UseMicrosoftLogin { get; set; }

        /// <summary>
        /// This type does not keep this value in step with UseMicrosoftLogin or IsAdUser; each is
        /// set on its own, and this one may be null.
        /// </summary>
        public string? LoginProvider { get; set; }
    }
}
