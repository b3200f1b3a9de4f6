/*
 * Immutable positional record with value equality, grouping a job type, facility database, field
 * name and key flag.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public record class WinscribeSyncUserDefinedFieldModel(
        int JobTypeId,
        string FacilityDatabase,
        string UserDefinedField,
        bool IsKey)
    {
    }
}
