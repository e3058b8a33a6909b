// Stand-in for Unity: components on a GameObject, and Behaviour's enabled switch.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;

		public Transform transform => go?._transform;

		public T GetComponent<T>() => go.GetComponent<T>();

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>() => (T)(object)go.GetComponentInParent(typeof(T));

		public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		/// <summary>Switching a script on or off on an active object calls its OnEnable or OnDisable.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb) GameObject.Refresh(mb);
			}
		}

		public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
	}
}
