/*
 * Plays a timed sequence of merge steps on an item. Each pass adds the frame delta to currentTime.
 * Every step whose time has been reached re-initializes the item as that step's type at the same
 * board index and queues an Appear event. When no step is left, DelayedMerging is prevented on the
 * item.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	internal class DelayedMergingSystem : FuturamaSystem
	{
		public DelayedMergingSystem() { }

		[Inject]
		public ITimeTicker timeTicker { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.DelayedMerging };
		}

		protected override void Process(Entity item)
		{
			DelayedMerging delayedSpawning = item.GetComponent<DelayedMerging>(CId.DelayedMerging);
			MergeStep nextStep = delayedSpawning.currentStep;

			delayedSpawning.currentTime += timeTicker.delta;

			// A single long frame can run several due steps in one pass. The loop stops at the
			// first step still in the future.
			while (nextStep != null)
			{
				if (delayedSpawning.currentTime >= nextStep.time)
				{
					// Spawn next item
					BoardPosition boardPosition = item.GetComponent<BoardPosition>(CId.BoardPosition);
					initItem.Dispatch(item, nextStep.typeId, boardPosition.index, new InitItemOptionsVO { initFromLevelData = false });
					ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
					ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Appear };

					itemEvents.events.Add(itemEvent);

					// Only steps of type "o" add Recycle to the item.
					if (nextStep.typeId == "o")
					{
						item.AddComponent(CId.Recycle);
					}

					// AdvanceToNextStep returns null after the last step, which ends the loop and
					// triggers the cleanup below.
					nextStep = delayedSpawning.AdvanceToNextStep();
				}
				else
				{
					break;
				}
			}

			if (nextStep == null)
			{
				item.PreventComponent(CId.DelayedMerging);
			}
		}
	}
}
