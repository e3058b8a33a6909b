// Stand-in for Entitas: creates and pools entities and keeps one live collection per matcher.
using System;
using System.Collections.Generic;

namespace Entitas
{
	/// <summary>
	/// Entities taken from the pool belong to the repository until pushed back; their component
	/// changes update the collections. Each one taken gets a new creation index, also when reused.
	/// </summary>
	public class EntityRepository
	{
		readonly int _totalComponents;
		readonly List<Entity> _entities = new List<Entity>();
		readonly Stack<Entity> _pool = new Stack<Entity>();
		readonly Dictionary<string, EntityCollection> _collections = new Dictionary<string, EntityCollection>();
		readonly List<EntityCollection>[] _collectionsByIndex;
		int _nextCreationIndex;

		public EntityRepository(int totalComponents)
		{
			_totalComponents = totalComponents;
			_collectionsByIndex = new List<EntityCollection>[totalComponents];
			for (int i = 0; i < totalComponents; i++)
			{
				_collectionsByIndex[i] = new List<EntityCollection>();
			}
		}

		public Entity GetEntityFromPool()
		{
			Entity entity = _pool.Count > 0 ? _pool.Pop() : new Entity(_totalComponents);
			entity.creationIndex = _nextCreationIndex++;
			entity.repository = this;
			_entities.Add(entity);
			return entity;
		}

		/// <summary>
		/// Strips the entity's components, so it leaves every collection, and keeps it for reuse.
		/// </summary>
		public void PushToPool(Entity entity)
		{
			if (entity.repository != this)
			{
				throw new InvalidOperationException("Entity " + entity.creationIndex + " is not in this repository.");
			}
			entity.RemoveAllComponents();
			entity.repository = null;
			_entities.Remove(entity);
			_pool.Push(entity);
		}

		/// <summary>
		/// One collection per set of ids, shared by every caller and filled with the entities that
		/// already match.
		/// </summary>
		public EntityCollection GetCollection(AllOfEntityMatcher matcher)
		{
			string key = string.Join(",", matcher.indices);
			EntityCollection collection;
			if (!_collections.TryGetValue(key, out collection))
			{
				collection = new EntityCollection(matcher);
				_collections.Add(key, collection);
				foreach (int index in matcher.indices)
				{
					_collectionsByIndex[index].Add(collection);
				}
				foreach (Entity entity in _entities)
				{
					collection.Update(entity);
				}
			}
			return collection;
		}

		internal void OnComponentAddedOrRemoved(Entity entity, int index)
		{
			foreach (EntityCollection collection in _collectionsByIndex[index])
			{
				collection.Update(entity);
			}
		}
	}
}
