/*
 * Plays the effect prefabs set up for each item event and tracks the long-lived ones so they can
 * be cleared later. OnEvent looks up the prefabs for the event id, starts them after the event's
 * delay, and reports how long the longest one runs, scaled by the current speed. Long-lived
 * effects are kept in a dictionary keyed by effect id, which is shared by creation, removal and
 * cleanup. A running id blocks a second copy, and an effect's list of ids to remove can end
 * earlier effects. When an event asks for it, every tracked effect is cleared and this object is
 * destroyed once the reported duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	[System.Serializable]
	[RequireComponent(typeof(ComponentView))]
	[ExecuteInEditMode]
	public class ComponentEffectView : ComponentEventReceiverBase
	{
		/// <summary>
		/// Effects that outlive their run, keyed by id; an entry leaves through OnEffectCleanup,
		/// RemovePreviousEffects or CleanupEffectsAndDestroy.
		/// </summary>
		private Dictionary<EffectId, EffectView> _currentEffects = new Dictionary<EffectId, EffectView>();
		private float _effectSpeed = 1.0f;

		[System.Serializable]
		public class ListContainer
		{
			public List<GameObject> list = new List<GameObject>();
		}

		/// <summary>
		/// Indexed by the integer value of ItemEventId; each entry holds the prefabs to play for
		/// that event.
		/// </summary>
		public List<ListContainer> activatedEffects = new List<ListContainer>();

		public override float OnEvent(ItemEvents.Event itemEvent)
		{
			float duration = 0.0f;

			if (itemEvent.id == ItemEventId.LastHurrah)
			{
				// From LastHurrah on, effects run three times faster and reported durations shrink
				// to a third, until the piece goes back to the pool.
				_effectSpeed = 3.0f;
			}

			// Event ids with no slot in activatedEffects play nothing and report zero, though
			// LastHurrah still changes the speed.
			if ((int) itemEvent.id < activatedEffects.Count)
			{
				var effects = activatedEffects[(int) itemEvent.id];
				if (effects.list.Count > 0)
				{
					StartCoroutine(DelayEffect(itemEvent, effects.list));
					// The event's delay is added because the effects only start after it; for
					// example, a 0.9 s effect at speed 3 with a 0.2 s delay reports 0.5 s.
					duration = GetEffectDuration(effects.list, itemEvent.options) + itemEvent.delay;
				}

				if (ShouldCleanUpAfterRunning(itemEvent))
				{
					// With no prefabs the duration stays zero, so cleanup comes after a
					// zero-second wait and never waits for the event's delay.
					StartCoroutine(DelayedCleanup(duration));
				}
			}

			return duration;
		}

		public override void Reset()
		{
			_effectSpeed = 1.0f;
		}

		/// <summary>
		/// The option is unboxed directly as bool, so a value of any other type throws; a missing
		/// key means no cleanup.
		/// </summary>
		private bool ShouldCleanUpAfterRunning(ItemEvents.Event itemEvent)
		{
			var destroyAfterPlay = false;
			if (itemEvent.options.ContainsKey("terminateAfterRunning"))
			{
				destroyAfterPlay = (bool) itemEvent.options["terminateAfterRunning"];
			}
			return destroyAfterPlay;
		}

		IEnumerator DelayedCleanup(float delay)
		{
			yield return new WaitForSeconds(delay);
			CleanupEffectsAndDestroy();
		}

		IEnumerator DelayEffect(ItemEvents.Event itemEvent, List<GameObject> list)
		{
			yield return new WaitForSeconds(itemEvent.delay);
			CreateEffects(itemEvent, list);
		}

		private void CreateEffects(ItemEvents.Event itemEvent, List<GameObject> list)
		{
			foreach (var effectPrefab in list)
			{
				// The prefab's own id is checked first, so an effect already in _currentEffects is
				// skipped before a pooled instance is taken.
				var effectViewComponent = effectPrefab.GetComponent<EffectView>();

				if (HasEffectRunning(effectViewComponent.id))
				{
					continue;
				}

				var effect = ItemEffectPool.instance.GetObjectForType(effectPrefab);
				// Pooled objects can carry an old pose, so position and rotation are reset before
				// parenting.
				effect.transform.position = Vector3.zero;
				effect.transform.rotation = Quaternion.identity;

				effectViewComponent = effect.GetComponent<EffectView>();

				if (effectViewComponent == null)
				{
					continue;
				}

				var offset = Vector3.zero;
				object position;
				if (itemEvent.options.TryGetValue("offset", out position))
				{
					offset = (Vector3) position;
				}

				effect.SetActive(true);
				// Nested effects go under the first child, so this object needs at least one child
				// for them.
				effect.transform.parent =
					effectViewComponent.scope == EffectViewScope.Nested ? transform.GetChild(0).transform : transform;
				effect.transform.localPosition = offset;
				effect.transform.localScale = Vector3.one;
				if (effectViewComponent.scope == EffectViewScope.Global)
				{
					// The offset is applied while still parented, and passing true keeps that
					// world position once the effect is detached.
					effect.transform.SetParent(null, true);
				}

				if (!effectViewComponent.destroyWhenFinished)
				{
					// Only effects that are not destroyWhenFinished are tracked; Add throws if the
					// id is already present.
					_currentEffects.Add(effectViewComponent.id, effectViewComponent);
					RemoveDelayed(effect, effectViewComponent.duration);
				}

				// Runs after this effect is tracked, so an effect listing its own id in
				// effectsToRemove would drop itself from tracking.
				RemovePreviousEffects(effectViewComponent);

				// The handler removes the tracked entry when the effect reports its own cleanup.
				effectViewComponent.onCleanup += OnEffectCleanup;

				// Options reach the effect before Run, and Run gets the speed current at creation
				// time.
				effectViewComponent.Init(itemEvent.options);
				effectViewComponent.Run(_effectSpeed);
			}
		}

		private void CleanupEffectsAndDestroy()
		{
			foreach (var currentEffect in _currentEffects)
			{
				// Unsubscribing first means a cleanup callback raised by CleanUp cannot edit the
				// dictionary while it is being enumerated.
				currentEffect.Value.onCleanup -= OnEffectCleanup;
				PoolOrRemove(currentEffect.Value.gameObject);
			}

			_currentEffects.Clear();

			Destroy(gameObject);
		}

		private void OnEffectCleanup(EffectId effectId)
		{
			// Ids that were never tracked, such as destroyWhenFinished effects, are ignored.
			if (_currentEffects.ContainsKey(effectId))
			{
				_currentEffects[effectId].onCleanup -= OnEffectCleanup;
				_currentEffects.Remove(effectId);
			}
		}

		private bool HasEffectRunning(EffectId id)
		{
			return _currentEffects.ContainsKey(id);
		}

		private void RemovePreviousEffects(EffectView effectViewComponent)
		{
			var value = effectViewComponent.effectsToRemove;

			if (value.Length > 0)
			{
				foreach (var effect in value)
				{
					if (_currentEffects.ContainsKey(effect))
					{
						var go = _currentEffects[effect].gameObject;
						// Unity's null check here also catches a tracked object that has already
						// been destroyed.
						if (go != null)
						{
							var effectView = go.GetComponent<EffectView>();
							if (effectView != null)
							{
								effectView.CleanUp();
							}
							else
							{
								Destroy(go);
							}
						}

						_currentEffects.Remove(effect);
					}
				}
			}
		}

		/// <summary>
		/// Takes the longest duration reported by the prefabs for these options, then divides by
		/// the speed; 0.8 s and 1.2 s at speed 3 gives 0.4 s.
		/// </summary>
		private float GetEffectDuration(List<GameObject> list, IDictionary<string, object> options)
		{
			float duration = 0.0f;

			foreach (var effectPrefab in list)
			{
				var component = effectPrefab.GetComponent<EffectView>();
				if (component != null)
				{
					float effectDuration = component.GetDuration(options);
					if (effectDuration > duration)
					{
						duration = effectDuration;
					}
				}
			}

			return duration/_effectSpeed;
		}

		private void OnDestroy()
		{
			foreach (var fx in activatedEffects)
			{
				for (int i = 0, count = fx.list.Count; i < count; i++)
				{
					fx.list[i] = null;
				}
			}

			// The keys are copied to an array first so the loop does not enumerate the collection
			// it writes to.
			var keys = new EffectId[_currentEffects.Keys.Count];
			_currentEffects.Keys.CopyTo(keys, 0);
			foreach (var key in keys)
			{
				_currentEffects[key] = null;
			}

			_currentEffects.Clear();
		}

		IEnumerator RemoveDelayed(GameObject go, float delay)
		{
			yield return new WaitForSeconds(delay);
			PoolOrRemove(go);
		}

		/// <summary>
		/// EffectView objects are handed to their own CleanUp; any other object is destroyed
		/// outright.
		/// </summary>
		void PoolOrRemove(GameObject go)
		{
			if (go != null)
			{
				var effectView = go.GetComponent<EffectView>();
				if (effectView != null)
				{
					effectView.CleanUp();
				}
				else
				{
					Destroy(go);
				}
			}
		}
	}
}
