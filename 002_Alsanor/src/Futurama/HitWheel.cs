/*
 * Applies a color hit to wheel items at the given neighbor indices. Each wheel that still needs
 * the hit color activates it, plays a pitched sound, draws the combo items toward itself and
 * queues an activate-color event. A wheel left with no colors spreads its delay across the board,
 * hits all items, is scored and then dissolved.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Futurama.Audio;
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{

    public class HitWheel : strange.extensions.command.impl.Command
	{

		[Inject] public HitWheelData hitWheelData { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public AnimateDissolveItemSignal dissolveItem { get; set; }
		[Inject] public HitCollateralSignal hitCollateral { get; set; }
		[Inject] public HitAllItemsSignal hitAllItems { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public IColors colors { get; set; }

		const int NUM_AUDIO_CLIPS = 6;
		const float DELAY = 0.5f; // time until merge effects are visible

		public override void Execute ()
		{
			foreach (int index in hitWheelData.neighborIndices) {
				Entity item = board.GetItemAt (LayerId.Items, index);
				Entity cover = board.GetItemAt (LayerId.Covers, index);
				// Wheels whose cover has HitStopping ignore the hit.
				if (item.HasComponent (CId.Wheel) && !cover.HasComponent (CId.HitStopping)) {
					Wheel wheel = item.GetComponent<Wheel> (CId.Wheel);
					if (wheel.IsNeededColor (hitWheelData.hitColor)) {
						// Returns the color actually removed; when the hit color is Random, this
						// is a randomly picked remaining color.
						ColorId wheelColor = wheel.ActivateColor (hitWheelData.hitColor);

                        // Pitch rises as colors run out: a wheel left with 3 colors plays pitch
                        // 6-1-3 = 2, and the last color plays 5.
                        int pitchIndex = NUM_AUDIO_CLIPS - 1 - wheel.remainingColorsCount;
                        audioService.Play (AudioId.WheelActivateColor, CharacterId.Default, pitchIndex);

                        TriggerMergeEffect (item);

						ItemEvents.Event activateColorEvent = AddItemEvent (item, ItemEventId.ActivateColor, DELAY);
						activateColorEvent.options ["color"] = wheelColor;

						if (wheel.IsComplete) {
							OnWheelFinished (item);
                            audioService.Play(AudioId.WheelComplete);
                        }
					}
				}
			}
		}

		void TriggerMergeEffect (Entity wheel)
		{
			int index = wheel.GetComponent<BoardPosition> (CId.BoardPosition).index;
			Vector2 targetPosition = board.GetScreenPos (index);
			foreach (var combo in hitWheelData.comboIndices) {
				Entity item = board.GetItemAt (LayerId.Items, combo);
                var event_ = AddItemEvent(item, ItemEventId.Merge);
                event_.options ["targetPosition"] = targetPosition;
                event_.options ["color"] = colors.GetColor(hitWheelData.hitColor);
                event_.options ["scale"] = 0.8f;
            }
		}

		void OnWheelFinished (Entity item)
		{
			// The wheel's base event delay is copied to every item on the board before hitAllItems
			// is dispatched, so any handler reading ItemEventsBaseDelay sees the wheel's value.
			if (item.HasComponent (CId.ItemEventsBaseDelay)) {
				float delay = item.GetComponent<Delay> (CId.ItemEventsBaseDelay).delay;
				foreach (var index in board.allIndices) {
					foreach (var itemAtIndex in board.GetItemsAt(index)) {
						itemAtIndex.EnsureComponent<Delay> (CId.ItemEventsBaseDelay).delay = delay;
					}
				}
			}
			hitAllItems.Dispatch (item);

			RegisterHitpointsLost damage = item.EnsureComponent<RegisterHitpointsLost> (CId.RegisterHitpointsLost);
            damage.amount = 1;
            item.EnsureComponent(CId.Charge);
            item.EnsureComponent<ToBeScored>(CId.ToBeScored);
            // These options keep the view and spawn nothing; dissolveItem is dispatched for the
            // same entity afterwards.
            removeAndScoreItem.Dispatch (item, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false});
			dissolveItem.Dispatch (item);
		}

		/// <summary>
		/// Ensures the ItemEvents component, appends a new event with the given id and delay
		/// (default 0), and returns the event so the caller can fill its options.
		/// </summary>
		ItemEvents.Event AddItemEvent (Entity item, ItemEventId id, float delay = 0)
		{
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var event_ = new ItemEvents.Event() { id = id };
			event_.delay = delay;
			itemEvents.events.Add (event_);
			return event_;
		}
		
	}

	/// <summary>
	/// Input for HitWheel: the cells to check for wheels, the cells whose items merge toward each
	/// hit wheel, and the color hit.
	/// </summary>
	public class HitWheelData
	{
		public IList<int> neighborIndices { get; set; }
		public IList<int> comboIndices { get; set; }
		public ColorId hitColor { get; set; }
	}
}
