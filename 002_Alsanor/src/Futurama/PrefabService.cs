using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    public class PrefabService : MonoBehaviour
    {
        private const string POOL_ANCHOR_NAME = "PrefabServicePool";

        /// <summary>
        /// Root of the pool in the scene hierarchy
        /// </summary>
        public GameObject poolAnchor;

        /// <summary>
        /// Pooling can be deactivated for debugging purposes
        /// </summary>
        public bool poolingEnabled;

        /// <summary>
        /// Prefab cache
        /// </summary>
        private Dictionary<string, GameObject> _prefabCache = new Dictionary<string, GameObject>();

        /// <summary>
        /// Act as a central pool for _all_ pooled gameobjects
        /// </summary>
        private Dictionary<string, Stack<GameObject>> _instancePools = new Dictionary<string, Stack<GameObject>>();

        private int _objectsInPool = 0;

        public GameObject GetPrefab(string prefabId)
        {
            GameObject prefab = null;
            // A miss or a cached null both fall through, so an id with no asset retries
            // Resources.Load on every call.
            this._prefabCache.TryGetValue(prefabId, out prefab);

            if (prefab == null)
            {
                // Lookup prefab based on the path
                prefab = Resources.Load<GameObject>(prefabId);
                // Stores the result even when null, so the key exists but the lookup above still
                // reloads.
                this._prefabCache[prefabId] = prefab;
            }

            return prefab;
        }

        /// <summary>
        /// Use to force a Resources.Load() - this is most likely because you have modified
        /// the prefab in the editor and are testing the updates but not throwing the prefab
        /// into scene as an instance
        /// </summary>
        public void ClearPrefabCache()
        {
            _prefabCache.Clear();
        }

        public GameObject GetInstance(string prefabId)
        {
            GameObject gameObject = null;
            Stack<GameObject> instancePool = null;
            this._instancePools.TryGetValue(prefabId, out instancePool);

            // If pooling is enabled, check to see if the instance is pool
            if (poolingEnabled && instancePool != null && instancePool.Count > 0)
            {
                gameObject = instancePool.Pop();
                gameObject.SetActive(true);
                // Counter stays the sum of all stacks so the anchor name shows how many objects
                // wait idle.
                _objectsInPool--;

                this.UpdatePoolName();
            }
            else
            {
                gameObject = this.CreateInstance(prefabId);
            }
            return gameObject;
        }

        void UpdatePoolName()
        {
            if (poolAnchor != null)
            {
                poolAnchor.name = string.Format("{0} (Pooled {1})", POOL_ANCHOR_NAME, _objectsInPool);
            }
        }

        public GameObject CreateInstance(string prefabId)
        {
            GameObject prefab = GetPrefab(prefabId);

            if (prefab == null)
            {
                // Callers get null when the id has no asset under Resources, so GetInstance can
                // also return null.
                return null;
            }

            GameObject instance = GameObject.Instantiate(prefab);
            return instance;
        }

        public void ReturnToPool(string prefabId, GameObject instance)
        {
            // Without pooling the instance is destroyed rather than kept, so nothing accumulates.
            if (!poolingEnabled)
            {
                Destroy(instance);
                return;
            }

            Stack<GameObject> instancesInPool = null;
            this._instancePools.TryGetValue(prefabId, out instancesInPool);

            if (instancesInPool == null)
            {
                instancesInPool = new Stack<GameObject>();
                this._instancePools[prefabId] = instancesInPool;
            }

            instancesInPool.Push(instance);

            // Requires poolAnchor to be set; AttachToRoot dereferences root without a null check.
            AttachToRoot(poolAnchor, instance);
            // Deactivated after reparenting; GetInstance reactivates it on pop but leaves it under
            // the anchor.
            instance.SetActive(false);

            _objectsInPool++;

            this.UpdatePoolName();
        }

        public void AttachToRoot(GameObject root, GameObject gameObject)
        {
            gameObject.transform.SetParent(root.transform, false);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
        }

        public void ClearPool(string prefabId)
        {
            Stack<GameObject> instancesInPool = null;

            if (this._instancePools.TryGetValue(prefabId, out instancesInPool))
            {
                // Subtract before clearing so the count matches the stacks, e.g. 5 pooled, clear a
                // stack of 2, leaves 3.
                _objectsInPool -= instancesInPool.Count;

                foreach (GameObject instance in instancesInPool)
                {
                    Destroy(instance);
                }
                instancesInPool.Clear();
            }

            this.UpdatePoolName();
        }

        public void ClearAllPools()
        {
            foreach (KeyValuePair<string, Stack<GameObject>> pool in _instancePools)
            {
                // ClearPool only empties stacks, never removes keys, so iterating the dictionary
                // here does not change it.
                this.ClearPool(pool.Key);
            }
            // Drops the now empty stacks once iteration has finished.
            _instancePools.Clear();
        }

        /// <summary>
        /// Creates an instance of a view as a child of another GameObject and returns the view control
        /// Can be dangerous if certains elements within the viewPrefab expects to be able to
        /// walk the hierarchy into the TOONGAME_MAIN scene - at this time use it knowing the view being
        /// slotted in is self contained (i.e. RewardWithTextAndIconView and others like it)
        /// </summary>
        public IMediatableView CreateSubView(string prefabId, GameObject parent)
        {
            GameObject gameObject = GetInstance(prefabId);
            gameObject.transform.SetParent(parent.transform, false);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            var viewType = typeof(IMediatableView);
            // Assumes the root carries an IMediatableView component; otherwise subView is null and
            // the next line throws.
            IMediatableView subView = gameObject.GetComponent(viewType) as IMediatableView;
            // The prefab id serves as the view id so the view can later be returned to the
            // matching pool.
            subView.viewId = prefabId;
            return subView;
        }
    }
}
