/*
 * Two-factor states with explicit values 0 to 2, so each number stays tied to its name even if the
 * members are reordered.
 */
namespace Selravik.Core.Contracts.Models
{
    public enum TwoFactorState
    {
        TwoFactorDisabled = 0,
        TwoFactorSetupPending = 1,
        TwoFactorEnabled = 2,
    }
}
