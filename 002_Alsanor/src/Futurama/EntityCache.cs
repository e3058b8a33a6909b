/*
 * Wraps a pooled entity repository sized to CId.count. Creation draws from the pool, and
 * destruction returns entities to it for reuse.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public class EntityCache : IEntityCache
    {
        public EntityCache()
        {
        }

        public EntityRepository repo { get; private set; }

        /// <summary>
        /// The injector calls this after construction; repo stays null until then.
        /// </summary>
        [PostConstruct]
        public void Init()
        {
            repo = new EntityRepository(CId.count);
        }

        public Entity CreateEntity()
        {
            return repo.GetEntityFromPool();
        }

        public void DestroyEntity(Entity item)
        {
            repo.PushToPool(item);
        }

        public EntityCollection GetCollection(int[] typeIds)
        {
            // Matches entities that have every listed component.
            var matcher = EntityMatcher.AllOf(typeIds);

            return repo.GetCollection(matcher);
        }
    }
}
