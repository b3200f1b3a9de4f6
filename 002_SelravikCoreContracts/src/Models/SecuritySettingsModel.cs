/*
 * Groups the auto log-off and two-factor settings; both are required, so an object initializer
 * must set them.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selravik.Core.Contracts.Models
{
    public class SecuritySettingsModel
    {
        public SecuritySettingsModel()
        { }

        public required AutoLogOffSettingsModel AutoLogOffSettings { get; init; }
        public required TwoFactorSettingsModel TwoFactorSettings { get; init; }
    }
}
