/*
 * Holds three license-slot counts: maximum, in use and remaining, with nothing here keeping them
 * consistent.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class LicenseTotalModel
    {
        public int MaxLicensesSlots { get; set; }
        public int LicensesSlotsInUse { get; set; }
        public int RemainingLicensesSlots { get; set; }
    }
}
