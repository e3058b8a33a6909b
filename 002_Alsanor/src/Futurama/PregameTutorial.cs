/*
 * Holds the ordered steps shown before a level starts, loaded from JSON, together with a cursor
 * over them. The cursor starts at -1 after Update or Reset, IncrementStep advances it, and
 * Deactivate moves it past the last step. isActive is true only while at least one step exists and
 * the cursor is either -1 or on a step.
 */
using System;
using System.Collections.Generic;
using Alsanor.Utils;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class PregameTutorial
	{
		private List<PregameTutorialStep> _steps = new List<PregameTutorialStep>();

		private const string PREGAME_STEPS = "pregameSteps";
		private const string BUY_TUTORIAL_KEY = "isBuyerTutorial";

		private int _stepIndex;

		private bool _isBuyTutorial = false;
			
		public bool isActive
		{
			get 
			{
				return hasSteps && (GetCurrentStep() != null || _stepIndex == -1);
			}
		}

		public bool isBuyTutorial
		{
			get 
			{
				return _isBuyTutorial;
			}
		}

		public int stepIndex
		{
			get
			{
				return _stepIndex;
			}
		}

		public bool hasSteps
		{
			get
			{
				return _steps.Count > 0;
			}
		}

		public BoostType boostIntroduced
		{
			get
			{
				// Reads the first step directly, so it needs hasSteps to be true; with no steps
				// the list indexer throws.
				return _steps[0].boosterToSelect;
			}
		}
			
		public void Update (JSONNode data)
		{
			Reset ();
			_steps.Clear();

			var pregameStepsCollection = data.GetCollection (PREGAME_STEPS);
			if (pregameStepsCollection != null)
			{
				foreach(JSONNode stepData in pregameStepsCollection)
				{
					var step = new PregameTutorialStep ();
					step.Update (stepData);
					_steps.Add (step);
				}
			}

			if( data.HasKey (BUY_TUTORIAL_KEY) )
				_isBuyTutorial = data.GetBoolean(BUY_TUTORIAL_KEY);
		}

		public bool IncrementStep ()
		{
			// From -1 the first call lands on step 0, and the return turns false once the cursor
			// has passed the last step.
			_stepIndex++;
			return _stepIndex < _steps.Count;
		}

		public void Deactivate ()
		{
			_stepIndex = _steps.Count;
		}

		public PregameTutorialStep GetCurrentStep()
		{
			PregameTutorialStep step = null;
			if (hasSteps && _stepIndex > -1 && _stepIndex < _steps.Count)
			{
				step = _steps[_stepIndex];
			}

			return step;
		}

		public void Reset ()
		{
			_stepIndex = -1;
		}
	}
}
