/*
 * Shorthand for IEntityWithId with an int key type.
 */
namespace Selravik.Core.Contracts.Models;

public interface IEntityWithIntId : IEntityWithId<int>
{
}
