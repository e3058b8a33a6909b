/*
 * Component for a stepwise move through target positions at target times, with a cursor, an
 * elapsed time and an optional delay. The step accessors return null instead of throwing when the
 * cursor has no such neighbor.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	internal class MovePath : FuturamaComponent
	{
		public float currentTime;
		public int currentStepIndex;

		public IList<MoveStep> steps = new List<MoveStep>();

		private float _delay;
		private bool _hasDelay;

		public MovePath() {}

		public float delay {
			get { return _delay; }
			// Setting delay, even to 0, marks hasDelay true, and nothing here resets it.
			set { 
				_delay = value;
				_hasDelay = true;
			}
		}

		public bool hasDelay {
			get { return _hasDelay; }
		}

		public bool hasSteps {
			get { return steps.Count > 0; }
		}

		public MoveStep currentStep {
			get {
				if (currentStepIndex >= steps.Count)
					return null;
				return steps [currentStepIndex];
			}
		}

		public MoveStep previousStep {
			get {
				int index = currentStepIndex - 1;
				bool hasPrevious = index >= 0 && index < steps.Count;
				return hasPrevious ? steps [index] : null;
			}
		}

		public MoveStep nextStep {
			get {
				// With three steps, nextStep exists only while currentStepIndex is 0 or 1.
				bool hasNext = currentStepIndex < steps.Count - 1;
				return hasNext ? steps [currentStepIndex+1] : null;
			}
		}

		public MoveStep lastStep {
			get {
				var count = steps.Count;
				if (count <= 0)
					return null;
				return steps [count - 1];
			}
		}

		public MoveStep AdvanceToNextStep() {
			currentStepIndex++;
			return currentStep;
		}

		/// <summary>
		/// Removes wait steps only from the end and stops at the first non-wait step: [move, wait,
		/// move, wait, wait] becomes [move, wait, move].
		/// </summary>
		public void TrimWaitingStepsAtEnd() {
			for (int i = steps.Count-1; i>=0; i--) {
				if (steps [i].isWaitStep)
					steps.RemoveAt (i);
				else break;
			}
		}
		
		public void AddStep(Vector2 targetPosition, float targetTime, bool isWaitStep = false) {
			MoveStep step = new MoveStep () { targetPosition = targetPosition, targetTime = targetTime, isWaitStep = isWaitStep };
			steps.Add (step);
		}
	}

	internal class MoveStep {
		public Vector2 targetPosition;
		public float targetTime;
		public bool isWaitStep;
	}
}
