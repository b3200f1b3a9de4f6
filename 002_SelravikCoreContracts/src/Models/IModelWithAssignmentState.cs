/*
 * Contract for models that carry a settable AssignmentState value.
 */
namespace Selravik.Core.Contracts.Models
{
    public interface IModelWithAssignmentState
    {
        AssignmentState AssignmentState { get; set; }
    }
}
