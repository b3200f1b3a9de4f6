/*
 * Three assignment states; Assigned is pinned to 0, so it is the enum's default value.
 */
namespace Selravik.Core.Contracts.Models
{
    public enum AssignmentState
    {
        Assigned = 0,
        PartiallyAssigned,
        Unassigned
    }
}
