/*
 * Tutorial UI contract: Show presents a step, Hide and HideNonInstructorSpeechBubbles clear it,
 * RefreshTutorial and currentViewData carry view data, and onTouchToContinue reports input.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ITutorialUIView : IWireableView, IMediatableView
    {
        event Action onTouchToContinue;

        TutorialViewData currentViewData {
            get;
            set;
        }

        /// <summary>
        /// Takes a speaker, text, a touch flag, an instructor position with a flag for whether to
        /// apply it, and the screen orientation.
        /// </summary>
        void Show(TutorialStep.Speaker speaker, string text, bool touchToContinue, bool setInstructorPositon, Vector3 instructorPosition, ScreenOrientation orientation);

        void Hide();

        void HideNonInstructorSpeechBubbles();

        float delay {
            set;
            get;
        }

        void RefreshTutorial(TutorialViewData data);

        void ShowFirstSessionEndAnimation(string text);
    }
}
