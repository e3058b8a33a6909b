/*
 * Keeps a map from view id to the mediatable views under a UI root. Awake indexes views already
 * present as children, and CreateSubView loads a prefab from Resources, parents it here and adds
 * it. ManagedView.Remove takes entries out again.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class UIRootViewBase : MonoBehaviour, IUIRootView
    {
		private readonly IDictionary<string, IMediatableView> _attachedPrefabs = new Dictionary<string, IMediatableView>();
		public IDictionary<string, IMediatableView> attachedPrefabs { get { return _attachedPrefabs; } }

        public UIScreenTypeId rootType
        {
            get; protected set;
        }

        protected virtual void Awake() {
            // Inactive children are included so views hidden in the scene are indexed too.
            PrefabHelper[] prefabHelper = GetComponentsInChildren<PrefabHelper>(true);
            for (int i = 0, length = prefabHelper.Length; i < length; i++)
            {
                PrefabHelper view = prefabHelper[i];
                var type = typeof(IMediatableView);
                var mediatableView = view.gameObject.GetComponent(type) as IMediatableView;
                if (mediatableView != null) {
                    // The id is the asset path without the folder prefix and extension, so
                    // Assets/Resources/Menus/Shop.prefab becomes Menus/Shop, matching the
                    // Resources.Load id that CreateSubView uses.
                    string viewId = view.prefabPath.Replace(".prefab", string.Empty);
                    viewId = viewId.Replace("Assets/Resources/", string.Empty);
                    _attachedPrefabs[viewId] = mediatableView;
                }
            }
        }

		public IMediatableView CreateSubView(string prefabId){
			GameObject prefab = Resources.Load<GameObject>(prefabId);
            if(prefab == null){
                Log.Error("Couldn't Load: " + prefabId, string.Empty);
            }
			GameObject viewObj = this.CreateGameObject (prefab);
            var type = typeof(IMediatableView);
			var view = viewObj.GetComponent( type ) as IMediatableView;
			view.viewId = prefabId;
			
			// A later view with the same id replaces the earlier map entry.
			_attachedPrefabs[prefabId] = view;
			
			return view;
		}

		protected virtual GameObject CreateGameObject(GameObject prefab) {
			GameObject go = GameObject.Instantiate(prefab);
			// Setting worldPositionStays to false keeps the prefab's local layout under the root.
			go.transform.SetParent(transform, false);
            (go.transform as RectTransform).SetToStreched();
			return go;
		}
    }
}
