/*
 * Organization creation states Pending, Created and Failed; Pending comes first, so it is 0 and
 * the default.
 */
namespace Selravik.Core.Contracts.Types
{
    public enum OrganizationCreationState
    {
        Pending,
        Created,
        Failed
    }
}
