/*
 * Generic contract for an entity whose Id of type TKey can be read and set.
 */
namespace Selravik.Core.Contracts.Models
{
    public interface IEntityWithId<TKey>
    {
        TKey Id { get; set; }
    }
}
