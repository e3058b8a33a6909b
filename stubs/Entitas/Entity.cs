// Stand-in for Entitas: an entity holding its components in an array indexed by component id.
using System;

namespace Entitas
{
	/// <summary>
	/// A component id added without data holds a shared flag instance. While the entity belongs to a
	/// repository, each add or remove updates the repository's collections.
	/// </summary>
	public class Entity
	{
		sealed class Flag : IComponent
		{
		}

		static readonly IComponent _flag = new Flag();

		readonly IComponent[] _components;

		internal EntityRepository repository;

		/// <summary>
		/// An entity made here belongs to no repository and is in no collection.
		/// </summary>
		public Entity(int totalComponents)
		{
			_components = new IComponent[totalComponents];
		}

		/// <summary>
		/// Set anew each time the repository hands the entity out.
		/// </summary>
		public int creationIndex { get; internal set; }

		/// <summary>
		/// Adds a flag; throws if the id is present.
		/// </summary>
		public void AddComponent(int index)
		{
			AddComponent(index, _flag);
		}

		public T AddComponent<T>(int index) where T : IComponent, new()
		{
			T component = new T();
			AddComponent(index, component);
			return component;
		}

		/// <summary>
		/// Throws if the id is present: a second add is a mistake of the caller.
		/// </summary>
		public void AddComponent(int index, IComponent component)
		{
			if (HasComponent(index))
			{
				throw new InvalidOperationException("Entity " + creationIndex + " already has component " + index + ".");
			}
			Set(index, component);
		}

		/// <summary>
		/// Adds a flag unless the id is present.
		/// </summary>
		public void EnsureComponent(int index)
		{
			if (!HasComponent(index))
			{
				Set(index, _flag);
			}
		}

		/// <summary>
		/// Returns the component under the id, or puts a new T there if it is absent or a flag.
		/// </summary>
		public T EnsureComponent<T>(int index) where T : IComponent, new()
		{
			IComponent existing = _components[index];
			if (existing != null && existing != _flag)
			{
				return (T)existing;
			}
			T component = new T();
			Set(index, component);
			return component;
		}

		/// <summary>
		/// Removes the id if present.
		/// </summary>
		public void PreventComponent(int index)
		{
			if (HasComponent(index))
			{
				Set(index, null);
			}
		}

		public bool HasComponent(int index)
		{
			return _components[index] != null;
		}

		public bool HasComponents(params int[] indices)
		{
			foreach (int index in indices)
			{
				if (_components[index] == null)
				{
					return false;
				}
			}
			return true;
		}

		public bool HasAnyComponent(params int[] indices)
		{
			foreach (int index in indices)
			{
				if (_components[index] != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The stored instance (the shared flag for a flag), or null if absent.
		/// </summary>
		public IComponent GetComponent(int index)
		{
			return _components[index];
		}

		/// <summary>
		/// Null if the id is absent or only a flag.
		/// </summary>
		public T GetComponent<T>(int index) where T : IComponent
		{
			IComponent component = _components[index];
			return component == _flag ? default(T) : (T)component;
		}

		/// <summary>
		/// Throws if the id is absent.
		/// </summary>
		public void RemoveComponent(int index)
		{
			if (!HasComponent(index))
			{
				throw new InvalidOperationException("Entity " + creationIndex + " has no component " + index + ".");
			}
			Set(index, null);
		}

		/// <summary>
		/// Removes the component and returns the removed instance.
		/// </summary>
		public T RemoveComponent<T>(int index) where T : IComponent
		{
			T component = GetComponent<T>(index);
			RemoveComponent(index);
			return component;
		}

		/// <summary>
		/// Puts the instance under the id, adding it if absent; the entity stays in its collections.
		/// </summary>
		public void ReplaceComponent(int index, IComponent component)
		{
			Set(index, component);
		}

		/// <summary>
		/// Marks a change of values inside the component. Collections go by which ids are present, so
		/// they stay as they are; throws if the id is absent.
		/// </summary>
		public void UpdateComponent(int index)
		{
			if (!HasComponent(index))
			{
				throw new InvalidOperationException("Entity " + creationIndex + " has no component " + index + ".");
			}
		}

		public void RemoveAllComponents()
		{
			for (int i = 0; i < _components.Length; i++)
			{
				PreventComponent(i);
			}
		}

		void Set(int index, IComponent component)
		{
			bool had = _components[index] != null;
			_components[index] = component;
			if (repository != null && had != (component != null))
			{
				repository.OnComponentAddedOrRemoved(this, index);
			}
		}
	}
}
