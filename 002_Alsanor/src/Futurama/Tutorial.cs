/*
 * Holds the ordered in-level tutorial steps loaded from the steps dictionary of a JSON node, plus
 * a cursor into them that starts at -1. IncrementStep and DecrementStep move the cursor.
 * touchToContinue and showHints read from whichever step the cursor points at, falling back to
 * false and true when it points at none.
 */
using System.Collections.Generic;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class Tutorial : IUpdateable, ITutorial
	{
		public bool isActive
		{
			get
			{
				return hasSteps && (GetCurrentStep() != null || _stepIndex == -1);
			}
		}

		public bool hasSteps
		{
			get
			{
				return _steps.Count > 0;
			}
		}

		public int stepIndex
		{
			get
			{
				return _stepIndex;
			}
		}

		public bool touchToContinue
		{
			get
			{
				TutorialStep step = GetCurrentStep();
				if (step != null)
				{
					return step.touchToContinue;
				}

				return false;
			}
		}

		public void Update(JSONNode data)
		{
			Reset();
			_steps.Clear();

			var stepsData = data.GetDictionary ("steps");
			if (stepsData != null)
			{
				var stepsDataCollection = stepsData.ToList ("{0}");
				foreach(JSONNode stepData in stepsDataCollection)
				{
					var step = new TutorialStep();
					step.Update(stepData);
					_steps.Add(step);
				}
			}
		}

		public bool IncrementStep()
		{
			var step = GetCurrentStep();
			// A step flagged repeatEndless holds the cursor in place, so the call returns true
			// without advancing. At -1 there is no current step, so the cursor moves to 0.
			if (step == null || !step.repeatEndless)
			{
				_stepIndex++;
			}
			return _stepIndex < _steps.Count;
		}

		public bool DecrementStep()
		{
			_stepIndex--;
			return _stepIndex >= 0;
		}

		public TutorialStep GetCurrentStep()
		{
			TutorialStep step = null;
			if (hasSteps && _stepIndex > -1 && _stepIndex < _steps.Count)
			{
				step = _steps[_stepIndex];
			}

			return step;
		}

		public TutorialStep GetPreviousStep()
		{
			TutorialStep step = null;
			var index = _stepIndex - 1;
			if (hasSteps && index > -1 && index < _steps.Count)
			{
				step = _steps[index];
			}

			return step;
		}

		public void Reset()
		{
			_stepIndex = -1;
		}

		public void FinishTutorial()
		{
			// This moves to the last step rather than past it, so isActive stays true with that
			// step current; with no steps it gives -1.
			_stepIndex = _steps.Count - 1;
		}

		public bool showHints
		{
			get
			{
				var step = GetCurrentStep ();
				return step != null ? step.showHints : true;
			}
		}

		private List<TutorialStep> _steps = new List<TutorialStep>();

		private int _stepIndex;
	}
}
