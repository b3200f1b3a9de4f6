/*
 * Three required flags about two-factor and Microsoft login when users are created; an object
 * initializer must set all of them.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selravik.Core.Contracts.Models
{
    public class UserCreationSettingsModel
    {
        public UserCreationSettingsModel()
        { }

        public required bool ForceIsTwoFactorEnabled { get; init; }
        public required bool ForceUseMicrosoftLogin { get; init; }
        public required bool IsMicrosoftLoginUsageEnabled { get; init; }
    }
}
