using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Helpers that put prefab instances under a container. A prefab that cannot be found is logged
	/// and gives null.
	/// </summary>
	public static class ViewUtilitites
	{
		/// <summary>
		/// Loads the prefab from Resources and instantiates it under parent.
		/// </summary>
		public static GameObject CreateChildObjectFromPrefab(string prefabPath, GameObject parent)
		{
			return CreateChildObjectFromPrefab(Resources.Load<GameObject>(prefabPath), parent);
		}

		/// <summary>
		/// Instantiates the prefab under parent, keeping the prefab's local position, rotation and
		/// scale.
		/// </summary>
		public static GameObject CreateChildObjectFromPrefab(this GameObject prefab, GameObject parent)
		{
			if (prefab == null)
			{
				Log.Error("ViewUtilitites: no prefab to instantiate under " + parent.name);
				return null;
			}
			var child = GameObject.Instantiate(prefab);
			AttachGameObjectAsChild(child, parent);
			return child;
		}

		/// <summary>
		/// Instantiates the prefab's GameObject under parent and returns the copy of the component.
		/// </summary>
		public static T CreateChildObjectFromPrefab<T>(T prefab, GameObject parent) where T : Component
		{
			var child = CreateChildObjectFromPrefab(prefab != null ? prefab.gameObject : null, parent);
			return child != null ? child.GetComponent<T>() : null;
		}

		public static void AttachGameObjectAsChild(GameObject child, GameObject parent)
		{
			child.transform.SetParent(parent.transform, false);
		}

		/// <summary>
		/// Creates the sub view under parent and asks for it to be mediated; the request goes up to
		/// the mediated view above it.
		/// </summary>
		public static IMediatableView CreateSubView(string prefabId, GameObject parent)
		{
			var view = InstantiateSubView(prefabId, parent);
			if (view != null)
			{
				view.Mediate(view);
			}
			return view;
		}

		/// <summary>
		/// Creates the sub view under parent with the prefab id as its view id, without mediating it.
		/// </summary>
		internal static IMediatableView InstantiateSubView(string prefabId, GameObject parent)
		{
			var child = CreateChildObjectFromPrefab(prefabId, parent);
			var view = child != null ? child.GetComponent(typeof(IMediatableView)) as IMediatableView : null;
			if (view != null)
			{
				view.viewId = prefabId;
			}
			return view;
		}
	}
}
