/*
 * Creates and destroys Entitas entities and returns collections for component type ids from a
 * repository.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public interface IEntityCache
	{
		Entity CreateEntity();

		void DestroyEntity(Entity item);
		
		EntityCollection GetCollection(params int[] typeIds);

		EntityRepository repo { get; }
	}
}
