/*
 * Base for systems whose Execute calls Process on every entity in a repository collection matching
 * GetTypeIds. The collection is fetched once, after injection, in Init.
 */
namespace Alsanor.Futurama {
    using ECS.Ent;
    using Entitas;

    public abstract class FuturamaSystem : IFuturamaSystem {
        [Inject] public IEntityCache repo { get; set; }

		protected abstract int[] GetTypeIds();

		EntityCollection _items;

		[PostConstruct]public void Init () {
			int[] typeIds = GetTypeIds ();
			_items = repo.GetCollection(typeIds);
		}

		public void Execute() {
			if (_items.isEmpty)
				return;

			// Entities are read into an array once, then each is passed to Process in array order.
			Entity[] itemsAsArray = _items.GetEntities ();
			for (int i=0; i < itemsAsArray.Length; i++) {
				Entity e = itemsAsArray [i];
				Process (e);
			}
		}

        public bool isEmpty {
            get { return _items.isEmpty; }
        }
        protected abstract void Process(Entity item);
	}
}
