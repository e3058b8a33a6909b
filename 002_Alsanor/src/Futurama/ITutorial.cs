/*
 * Updateable tutorial contract with a step index, access to the current and previous step,
 * IncrementStep and DecrementStep returning a bool, plus Reset and FinishTutorial.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface ITutorial : IUpdateable
    {
        bool isActive { get; }
        bool hasSteps { get; }
        bool touchToContinue { get; }
        int stepIndex { get; }
        TutorialStep GetCurrentStep ();
        TutorialStep GetPreviousStep ();
        bool IncrementStep ();
        bool DecrementStep ();

        void Reset ();

        void FinishTutorial();
        bool showHints { get; }
    }
}
