/*
 * Generic contract for a model with a settable Id of type T.
 */
namespace Selravik.Core.Contracts.Models
{
    public interface IModelWithId<T>
    {
        T Id { get; set; }
    }
}
