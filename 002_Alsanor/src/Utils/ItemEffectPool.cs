using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Utils
{
	/// <summary>
	/// Reuses the instances of effect prefabs: an instance that its effect has parked (set
	/// inactive) is handed out again for the same prefab; destroyed ones are forgotten.
	/// </summary>
	public class ItemEffectPool : MonoBehaviour
	{
		private static ItemEffectPool _instance;

		private readonly Dictionary<GameObject, List<GameObject>> _instancesByPrefab = new Dictionary<GameObject, List<GameObject>>();

		/// <summary>
		/// The pool of the scene; one is made when there is none.
		/// </summary>
		public static ItemEffectPool instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("ItemEffectPool").AddComponent<ItemEffectPool>();
				}
				return _instance;
			}
		}

		private void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
			}
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		/// <summary>
		/// A parked instance of the prefab, else a new one.
		/// </summary>
		public GameObject GetObjectForType(GameObject prefab)
		{
			List<GameObject> instances;
			if (!_instancesByPrefab.TryGetValue(prefab, out instances))
			{
				instances = _instancesByPrefab[prefab] = new List<GameObject>();
			}
			instances.RemoveAll(o => o == null);
			var parked = instances.Find(o => !o.activeSelf);
			if (parked != null)
			{
				return parked;
			}
			var created = Instantiate(prefab);
			instances.Add(created);
			return created;
		}
	}
}
