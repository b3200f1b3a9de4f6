/*
 * A single required flag telling whether two-factor authentication is enabled.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selravik.Core.Contracts.Models
{
    public class TwoFactorSettingsModel
    {
        public required bool IsEnabled { get; init; }
    }
}
