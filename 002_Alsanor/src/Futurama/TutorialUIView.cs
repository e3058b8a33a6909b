/*
 * Shows tutorial speech bubbles, one for each speaker set up in bubbleSetups, plus a touch catcher
 * whose OnTouchContinue raises onTouchToContinue. Show picks the speaker's bubble and hides the
 * rest. It places an instructor bubble over a world point converted to canvas space and restarts
 * the bubble only when its text changes. Hide closes everything.
 */
using UnityEngine;
using Alsanor.PlayerCardsGame;
using System;
using Alsanor.Futurama;
using Alsanor.Utils.Math;
using Vector3 = UnityEngine.Vector3;

namespace Alsanor.Futurama
{
    public class TutorialUIView : WireableView, ITutorialUIView
    {
        /// <summary>
        /// These offsets raise the instructor bubble above its anchor point by 328 canvas units in
        /// portrait and 450 in landscape.
        /// </summary>
        private static readonly Vector3 portraitInstructorBubbleOffset = new Vector3(0,328f);
        private static readonly Vector3 landscapeInstructorBubbleOffset = new Vector3(0,450f);

        [Serializable]
        public class SpeechBubbleSetup
        {
            public TutorialStep.Speaker speaker;
            public TutorialSpeechBubbleBase bubble;
        }

        public SpeechBubbleSetup[] bubbleSetups;
        public GameObject touchCatcher;
        public FirstSessionText firstSessionEndMessage;

        public event System.Action onTouchToContinue = delegate { };

        public float delay { get; set; }
        public TutorialViewData currentViewData { get; set; }

        public void OnTouchContinue()
        {
            onTouchToContinue();
        }

        public void Show(TutorialStep.Speaker speaker, string text, bool touchToContinue, bool setInstructorPositon,
            Vector3 instructorPosition, ScreenOrientation orientation)
        {
            touchCatcher.SetActive(touchToContinue);
            if (text != string.Empty)
            {
                TutorialSpeechBubbleBase activeBubble = null;
                foreach (SpeechBubbleSetup setup in bubbleSetups)
                {
                    // The loop does not stop at a match, so every other bubble gets Hide. The
                    // speaker passed in needs an entry here, because activeBubble is used below.
                    if (setup.speaker == speaker)
                    {
                        activeBubble = setup.bubble;
                        continue;
                    }

                    setup.bubble.Hide();
                }

                if (speaker == TutorialStep.Speaker.Instructor)
                {
                    if (setInstructorPositon)
                    {
                        // Only the x and y of instructorPosition are used; the point is mapped
                        // from world to canvas space and then raised by the offset for the current
                        // orientation.
                        Vector3 toConvertPosition = ConvertToUISpace(new Vector2(instructorPosition.x, instructorPosition.y));

                        if (orientation == ScreenOrientation.LandscapeLeft ||
                            orientation == ScreenOrientation.LandscapeRight)
						{
							toConvertPosition += landscapeInstructorBubbleOffset;
                        }
						else
						{
							toConvertPosition += portraitInstructorBubbleOffset;
						}
                        activeBubble.position = toConvertPosition;
                    }
                }

                // The same text again leaves the bubble as it is, so a repeated step does not
                // restart its animation; showIndicator is also updated only here.
                if (text != activeBubble.currentText)
                {
                    activeBubble.showIndicator = touchToContinue;
                    activeBubble.currentText = text;
                    activeBubble.Show();
                }
            }
            else
            {
                foreach (SpeechBubbleSetup setup in bubbleSetups)
                {
                    setup.bubble.Hide();
                }
            }
        }

        public void Hide()
        {
            // Unity's null check on this is true once the object is destroyed, so a late call
            // returns without touching destroyed components.
            if (this == null || gameObject == null)
            {
                return;
            }
            StopAllCoroutines();
            currentViewData = null;

            foreach (var setup in bubbleSetups)
            {
                setup.bubble.Hide();
            }

            touchCatcher.SetActive(false);
        }

        public void HideNonInstructorSpeechBubbles()
        {
            foreach (var setup in bubbleSetups)
            {
                if (!TutorialStep.instructorSpeakers.Contains(setup.speaker))
                {
                    setup.bubble.Hide();
                }
            }
        }

        public void RefreshTutorial(TutorialViewData data)
        {
            currentViewData = data;
        }

        /// <summary>
        /// Converts from world to viewport (0 to 1 on each axis) through the camera on the object
        /// named GameCamera, then centres and scales by the canvas rect. For example, viewport
        /// (0.75, 0.5) on a 1080 by 1920 rect gives (270, 0).
        /// </summary>
        private Vector3 ConvertToUISpace(Vector2 position)
        {   
            var scaler = GetComponentInParent<UnityEngine.UI.CanvasScaler>();
            var rectTransform = scaler.GetComponent<RectTransform> ();
            var worldViewCamera = GameObject.Find("GameCamera").GetComponent<Camera>();

            Vector3 viewportPos = worldViewCamera.WorldToViewportPoint (position); 

            return new Vector3(
                (viewportPos.x - 0.5f) * rectTransform.rect.width,
                (viewportPos.y - 0.5f) * rectTransform.rect.height,0f);
        }

        public void ShowFirstSessionEndAnimation(string text)
        {
            // The text must be set first, because Play tweens the label towards it.
            firstSessionEndMessage.text = text;
            firstSessionEndMessage.Play();
        }

    }
}
