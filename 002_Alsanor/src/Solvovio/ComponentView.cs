/*
 * Drives one board item's visuals: it sends item events to every receiver in its hierarchy,
 * manages numbered sprite layers and returns the object to a pool. Receivers are gathered once in
 * Awake, so receivers added later are never called. Batches of events are filtered for conflicts,
 * then each event goes to all receivers, and the largest duration reported is passed back to the
 * caller. Layer updates run as delayed coroutines that create, restyle or destroy layers by index.
 * Remove resets the receivers, cleans up effects and returns the object to the pool under
 * prefabId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;
using Alsanor.Utils.Math;

namespace Alsanor.Solvovio
{
	[Serializable]
	public class ComponentView : RegistryView, IComponentView
	{
		private PrefabService _prefabService;

		public string prefabId { get; set; }

		/// <summary>
		/// Sprite layer objects by index; filled by CreateLayer and emptied when a layer update has
		/// no sprite name.
		/// </summary>
		private IDictionary<int, GameObject> _layers = new Dictionary<int, GameObject>();
		private ComponentEventReceiverBase[] _eventReceivers = new ComponentEventReceiverBase[0];

		private void Awake()
		{
			// GetComponentsInChildren also includes receivers on this object itself.
			_eventReceivers = GetComponentsInChildren<ComponentEventReceiverBase>();

			// Needs an object tagged Services that holds a PrefabService; Remove and CreateLayer
			// depend on it.
			_prefabService = GameObject.FindGameObjectWithTag("Services")
				.GetComponent<PrefabService>();
			Log.Assert(_prefabService != null, "ComponentView: _prefabService == null");
		}

		public void SetToInitalState()
		{
			// Initial events are expected to execute instantly. We're ignoring the signature here.
			HandleItemEvent(new ItemEvents.Event {id = ItemEventId.Initial});
		}

		public float HandleItemEvents(List<ItemEvents.Event> listOfEvents)
		{
			// The list passed in is changed in place.
			listOfEvents = RemoveConflictingEvents(listOfEvents);
			var totalDuration = 0f;

			foreach (var ev in listOfEvents)
			{
				var duration = HandleItemEvent(ev);
				// Events play at the same time, so the batch lasts as long as its longest event
				// rather than the sum; 0.5 s and 1.2 s give 1.2 s.
				totalDuration = Mathf.Max(totalDuration, duration);
			}

			return totalDuration;
		}

		private float HandleItemEvent(ItemEvents.Event itemEvent)
		{
			var maxDuration = 0f;

			for (var i = 0; i < _eventReceivers.Length; i++)
			{
				var duration = _eventReceivers[i].OnEvent(itemEvent);
				if (duration > maxDuration)
				{
					maxDuration = duration;
				}
			}

			return maxDuration;
		}

		public void UpdatePosition(float x, float y)
		{
			var curPos = transform.localPosition;
			// Only x and y change; the current z is kept.
			curPos.x = x;
			curPos.y = y;

			transform.localPosition = curPos;
		}

		public void UpdateLayer(int index, string spriteName, string layerName, int cullingLayer,
			Vector4<float> color = null, float delay = 0)
		{
			// Stops every coroutine on this component, so a newer layer update cancels any pending
			// one, even for another index.
			StopAllCoroutines();
			StartCoroutine(DelayedUpdateLayerRoutine(index, spriteName, layerName, cullingLayer, color, delay));
		}

		public void Remove()
		{
			ResetComponents();
			ClearEffectsOnItem();
			// prefabId must match the key the object was pooled under.
			_prefabService.ReturnToPool(prefabId, gameObject);
		}

		private void ResetComponents()
		{
			for (var i = 0; i < _eventReceivers.Length; i++)
			{
				_eventReceivers[i].Reset();
			}
		}

		private void ClearEffectsOnItem()
		{
			var componentEffectViews = GetComponentsInChildren<EffectView>();
			foreach (var componentEffectView in componentEffectViews)
			{
				componentEffectView.CleanUp();
			}
		}

		private GameObject CreateLayer(int index)
		{
			// Reuses the first existing sprite renderer if no layer holds it yet; otherwise creates a
			// layer under the first child.
			var initSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
			GameObject layer;

			// A renderer already used as a layer is not shared, so the second and later layers get
			// new instances.
			if (initSpriteRenderer == null || _layers.Values.Contains(initSpriteRenderer.gameObject))
			{
				layer = _prefabService.CreateInstance("Prefabs/Game/BoardItemLayer");
				layer.transform.parent = transform.GetChild(0).transform;
				layer.transform.localPosition = Vector3.zero;
			}
			else
			{
				layer = initSpriteRenderer.gameObject;
			}

			_layers[index] = layer;

			return layer;
		}

		private List<ItemEvents.Event> RemoveConflictingEvents(List<ItemEvents.Event> listOfEvents)
		{
			// Order matters: Dissolve is checked before SpiralIn removes it, so a batch of
			// Dissolve, SpiralIn and Idle loses both Idle and Dissolve.
			ExcludeEventsOfType(listOfEvents, ItemEventId.Dissolve, ItemEventId.Idle);
			ExcludeEventsOfType(listOfEvents, ItemEventId.Activated, ItemEventId.Idle);
			ExcludeEventsOfType(listOfEvents, ItemEventId.SpiralIn, ItemEventId.Dissolve);
			return listOfEvents;
		}

		private static void ExcludeEventsOfType(List<ItemEvents.Event> listOfEvents,
			ItemEventId lookForID, ItemEventId removeID)
		{
			for (var i = 0; i < listOfEvents.Count; i++)
			{
				var itemEvent = listOfEvents[i];
				if (itemEvent.id == lookForID)
				{
					listOfEvents.RemoveAll(e1 => e1.id == removeID);
					// One match is enough, and the list has just changed, so the scan stops here.
					break;
				}
			}
		}

		private IEnumerator DelayedUpdateLayerRoutine(int index, string spriteName, string layerName, int cullingLayer,
			Vector4<float> color, float delay)
		{
			yield return new WaitForSeconds(delay);

			_layers.TryGetValue(index, out var layer);

			// A null sprite name means the layer at this index is removed and destroyed, if it
			// exists.
			if (spriteName != null)
			{
				layer = layer ?? CreateLayer(index);
				layer.layer = cullingLayer;
				var spriteRenderer = layer.GetComponent<SpriteRenderer>();
				spriteRenderer.sprite = spriteRegistry.GetSprite(spriteName);
				spriteRenderer.sortingLayerName = layerName;
				if (color != null)
				{
					spriteRenderer.material.color =
						new Color(color.r, color.g, color.b, color.a);
				}
			}
			else if (layer != null)
			{
				_layers.Remove(index);
				Destroy(layer);
			}
		}
	}
}
