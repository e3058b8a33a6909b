/*
 * Plays the current tutorial step's scripted swap. The two helping-hand cells are turned into
 * board indices, and the swap runs after the configured tutorial move delay.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class ExecuteTutorialMove : HandleInput
	{
		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		public override void Execute()
		{
			var currentStep = tutorial.GetCurrentStep();

			int origin = board.GetIndex(currentStep.helpingHand[0].x, currentStep.helpingHand[0].y);
			int target = board.GetIndex(currentStep.helpingHand[1].x, currentStep.helpingHand[1].y);

			// Retain keeps this command alive until the delayed callback has swapped the items and
			// called Release.
			Retain();
			delayedExecution.Dispatch(settings.view.tutorialMoveDelay, () => {
				SwapItems(origin, target);
				Release();
			});
		}
	}
}
