using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// Keeps instances of one prefab for reuse: Put parks an object inactive under the pool, Get
	/// hands a parked one out again (still inactive, under the pool) or makes a new one.
	/// </summary>
	public class GameObjectPool : MonoBehaviour
	{
		public GameObject prefab;

		private readonly Stack<GameObject> _parked = new Stack<GameObject>();

		public GameObject Get()
		{
			while (_parked.Count > 0)
			{
				var parked = _parked.Pop();
				if (parked != null)
				{
					return parked;
				}
			}
			return Instantiate(prefab);
		}

		public void Put(GameObject pooled)
		{
			pooled.SetActive(false);
			pooled.transform.SetParent(transform, false);
			_parked.Push(pooled);
		}
	}
}
