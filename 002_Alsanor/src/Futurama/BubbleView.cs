/*
 * Shows or hides a bubble by playing an in or out clip on the assigned Animation, remembering the
 * last state.
 */
using UnityEngine;

namespace Alsanor.Futurama{
    public class BubbleView: MonoBehaviour {
        const string BUBBLE_IN_ANIMATION = "BubbleIn";
        const string BUBBLE_OUT_ANIMATION = "BubbleOut";
        public Animation bubbleAnimation;

        bool _bubbleVisibility;

        void Awake() {
            _bubbleVisibility = false;
        }

        public void SetVisibility(bool visibility) {
            // Repeated calls with the same value do nothing, so a clip that is playing isn't
            // restarted.
            if(_bubbleVisibility != visibility) {
                _bubbleVisibility =visibility;
                if(visibility) {
                    bubbleAnimation.Play(BUBBLE_IN_ANIMATION);
                }
                else {
                    bubbleAnimation.Play(BUBBLE_OUT_ANIMATION);
                }
            }
        }
    }
}
