/*
 * Component holding timed merge steps and a cursor into them; AddStep appends in order, and
 * AdvanceToNextStep moves the cursor on.
 */
using System;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	public class DelayedMerging : FuturamaComponent
	{
		public DelayedMerging () {}

		public IList<MergeStep> steps = new List<MergeStep>();
		public int currentStepIndex;
		public float currentTime;

		public MergeStep currentStep {
			get {
				// Null once the cursor passes the last step, for example index 2 with two steps.
				if (currentStepIndex >= steps.Count)
					return null;
				return steps [currentStepIndex];
			}
		}

		public void AddStep(float time, string typeId) {
			steps.Add (new MergeStep () { time = time, typeId = typeId });
		}

		public MergeStep AdvanceToNextStep() {
			currentStepIndex++;
			return currentStep;
		}
	}

	public class MergeStep {
		public float time;
		public string typeId;
	}
}
