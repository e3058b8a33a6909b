// Stand-in for Entitas: the live set of a repository's entities that a matcher selects.
using System.Collections.Generic;

namespace Entitas
{
	/// <summary>
	/// Kept up to date by the repository on every component change, in the order entities joined.
	/// </summary>
	public class EntityCollection
	{
		readonly AllOfEntityMatcher _matcher;
		readonly List<Entity> _entities = new List<Entity>();
		readonly HashSet<Entity> _members = new HashSet<Entity>();

		internal EntityCollection(AllOfEntityMatcher matcher)
		{
			_matcher = matcher;
		}

		public bool isEmpty
		{
			get { return _entities.Count == 0; }
		}

		/// <summary>
		/// Returns a new array each time, so entities may change while a caller walks it.
		/// </summary>
		public Entity[] GetEntities()
		{
			return _entities.ToArray();
		}

		/// <summary>
		/// Adds the entity if it matches and is not in yet, removes it if it no longer matches.
		/// </summary>
		internal void Update(Entity entity)
		{
			if (!_matcher.Matches(entity))
			{
				if (_members.Remove(entity))
				{
					_entities.Remove(entity);
				}
			}
			else if (_members.Add(entity))
			{
				_entities.Add(entity);
			}
		}
	}
}
