/*
 * Handles a tap on board cell index according to the current phase: companion activation, boost
 * use or normal selection. In the normal phase, move.origin holds the selected cell and
 * move.target holds the state. A target of -1 means a selection is waiting. Then a tap on a
 * neighbor swaps, a tap on the same cell deselects, and a tap elsewhere selects that cell instead.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HandleTapInput : HandleInput
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public ActivateCompanionSignal activateCompanion { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public IBoost boost { get; set; }

		private bool shouldAcceptBoostInput
		{
			// Boost taps are accepted outside the tutorial, and inside it only when the tapped
			// cell has no input-blocking item.
			get { return !tutorial.isActive || !HasComponent(CId.InputBlocking); }
		}

		public override void Execute()
		{
			switch (phases.currentType)
			{
				case PhaseType.ActivatingCompanion:
					HandleActivationInput();
					break;
				case PhaseType.ActivatingBoost:
					HandleBoostInput();
					break;
				case PhaseType.ReceivingInput:
					HandleNormalInput();
					break;
			}
		}

		// Input while a companion is selected.
		private void HandleActivationInput()
		{
			if (!HasComponent(CId.InputBlocking))
			{
				ResetSelection();
				activateCompanion.Dispatch(index);
			}
		}

		// Input while a boost is selected.
		private void HandleBoostInput()
		{
			if (!shouldAcceptBoostInput)
			{
				return;
			}
			boost.HandleInput(index);
			advanceTutorial.Dispatch();
		}

		// Input for normal game.
		private void HandleNormalInput()
		{
			// Taps on cells with a blocker or without a swappable item do nothing in this phase.
			if (IsSwappable(index))
			{
				int origin = move.origin;
				if (move.target == -1)
				{
					bool areNeighbors = board.AreNeighbors(origin, index);
					if (areNeighbors)
					{
						// Flags that a swap has started, so the later drag handler clears the flag
						// instead of swapping again.
						move.dragStarted = true;

						SetSelectionLayer(origin);
						SetSelectionLayer(index);

						SwapItems(origin, index);
					}
					else if (origin == index)
					{
						ResetSelection();
					}
					else
					{
						SelectOrigin();
					}
				}
				else
				{
					SelectOrigin();
					move.target = -1;
				}
			}
		}

		protected bool IsSwappable(int index)
		{
			IList<Entity> items = board.GetItemsAt(index);
			Entity anyBlocker = FindByComponent(items, CId.SwapBlocking) ?? FindByComponent(items, CId.InputBlocking);
			Entity anySwappable = FindByComponent(items, CId.Swappable);
			return anyBlocker == null && anySwappable != null;
		}

		private bool HasComponent(int compId)
		{
			IList<Entity> items = board.GetItemsAt(index);
			Entity compItem = FindByComponent(items, compId);
			return compItem != null;
		}

		private void SelectOrigin()
		{
			audioService.Play(AudioId.TapBoardSelect);
			// Clears the old origin's highlight before marking the tapped cell as the new origin.
			SetSelectionLayer(move.origin);
			move.origin = index;
			SetSelectionLayer(move.origin, true);
		}

		private void ResetSelection()
		{
			audioService.Play(AudioId.TapBoardDeselect);

			SetSelectionLayer(move.origin);
			// -2 rather than -1, so the next swappable tap takes the else branch and starts a new
			// selection.
			move.target = -2;
		}
	}
}
