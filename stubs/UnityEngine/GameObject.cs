// Stand-in for Unity: the scene graph's objects — components, tags, activation with the Awake/OnEnable/OnDisable messages, Find by name or tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>Every GameObject not yet destroyed, in creation order.</summary>
		internal static readonly List<GameObject> all = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		bool _activeSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			all.Add(this);
		}

		/// <summary>"Untagged" unless set; FindGameObjectWithTag looks it up.</summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public Transform transform => _transform;

		public GameObject gameObject => this;

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy =>
			_activeSelf && !destroyed && (ReferenceEquals(_transform._parent, null) || _transform._parent.go.activeInHierarchy);

		/// <summary>Activating calls Awake (first time) and OnEnable on the scripts below; deactivating calls OnDisable and stops their coroutines.</summary>
		public void SetActive(bool value)
		{
			if (value == _activeSelf || destroyed) return;
			_activeSelf = value;
			Refresh(this);
		}

		/// <summary>Sets activeSelf without messages (Instantiate sends them once the copy is complete).</summary>
		internal void SetActiveQuiet(bool value) => _activeSelf = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>The types being added, so that two that require each other are added once each.</summary>
		static readonly HashSet<Type> adding = new HashSet<Type>();

		/// <summary>
		/// Adds the component (first the ones its [RequireComponent] names, if missing); a RectTransform takes the
		/// place of the Transform. On an active object a script gets Awake, then OnEnable; Start comes before its first Update.
		/// </summary>
		public Component AddComponent(Type type)
		{
			adding.Add(type);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1 })
					if (t != null && !adding.Contains(t) && GetComponent(t) == null) AddComponent(t);
			adding.Remove(type);
			if (type == typeof(Transform)) return _transform;
			if (type == typeof(RectTransform) && _transform is RectTransform) return _transform;
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is RectTransform rt)
			{
				rt.TakePlaceOf(_transform);
				components[components.IndexOf(_transform)] = rt;
				rt.go = this;
				_transform = rt;
				return rt;
			}
			Attach(c);
			if (c is MonoBehaviour mb) Refresh(mb);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		/// <summary>The first component that is a T (a class or an interface), or null.</summary>
		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() => (T)(object)Tree(false).Select(g => g.GetComponent(typeof(T))).FirstOrDefault(c => c != null);

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		/// <summary>The T components of this object and all below it, depth first; inactive objects only if asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) =>
			Tree(includeInactive).SelectMany(g => g.components.Where(c => !c.destroyed && c is T)).Cast<T>().ToArray();

		public Component GetComponentInParent(Type type)
		{
			for (var t = _transform; !ReferenceEquals(t, null); t = t._parent)
			{
				if (!t.go.activeInHierarchy) continue;
				var c = t.go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>This object and all below it, depth first; inactive ones (and what is below them) only if asked.</summary>
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (destroyed || (!includeInactive && !activeInHierarchy)) yield break;
			yield return this;
			foreach (var child in _transform.children.ToArray())
				foreach (var g in child.go.Tree(includeInactive)) yield return g;
		}

		/// <summary>The first active object of that name; "a/b" names a child b of an object a, "/a" an object at the root.</summary>
		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (var go in all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				var t = go._transform;
				int i = parts.Length - 1;
				while (i >= 0 && parts[i] != string.Empty && !ReferenceEquals(t, null) && t.go.name == parts[i]) { t = t._parent; i--; }
				if ((i < 0 || (rooted && i == 0)) && (!rooted || ReferenceEquals(t, null))) return go;
			}
			return null;
		}

		/// <summary>The first active object with that tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		/// <summary>Removes one component: OnDisable if it was enabled, OnDestroy if it had awoken.</summary>
		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) { mb.Leave(); }
			c.destroyed = true;
			components.Remove(c);
		}

		/// <summary>Destroys this object with everything below it: OnDisable, then OnDestroy, and it is taken out of its parent.</summary>
		internal void DestroyTree()
		{
			if (destroyed) return;
			var tree = Tree(true).ToList();
			foreach (var g in tree)
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) mb.SetLive(false);
			foreach (var g in tree)
				foreach (var c in g.components.ToArray()) g.RemoveComponent(c);
			_transform.Detach();
			foreach (var g in tree)
			{
				g.destroyed = true;
				g._transform.destroyed = true;
				all.Remove(g);
			}
		}

		/// <summary>Brings every script on this object and below in line with its state: Awake once active, OnEnable/OnDisable as it becomes live or not.</summary>
		internal static void Refresh(GameObject root)
		{
			foreach (var g in root.Tree(true).ToList())
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray()) Refresh(mb);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || ReferenceEquals(mb.go, null)) return;
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
				if (mb.destroyed || !mb.go.activeInHierarchy) return;
			}
			mb.SetLive(active && mb.enabled && mb.awoken);
		}
	}
}
