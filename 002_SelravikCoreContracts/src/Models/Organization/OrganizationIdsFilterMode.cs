/*
 * Three modes for filtering by organization ids; Include comes first, so it is 0 and the default.
 */
namespace Selravik.Core.Contracts.Models.Organization
{
    public enum OrganizationIdsFilterMode
    {
        Include,
        Exclude,
        All
    }
}
