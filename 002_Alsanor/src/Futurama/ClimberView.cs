/*
 * Plays Spine animations for a climber item: moves in three upward directions, spawn, dissolve and
 * a reset whenever it is re-enabled, plus a skin swap chosen by colour index. Each event returns
 * how long the caller should wait. Colour changes and dissolve are postponed by the event's delay,
 * while climb and appear start at once. The SkeletonAnimation is found among the children in Awake
 * and used by every handler.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ClimberView : ComponentEventReceiverBase {
        private const string DISSOLVE_ANIMATION = "Dissolve";
        private const string IDLE_ANIMATION = "Idle";
        private const string APPEAR_ANIMATION = "Spawn";
        private const string RESET_ANIMATION = "Reset";

        /// <summary>
        /// Skin names by colour index from an UpdateColor event; an index outside 0 to 6 leaves the
        /// skin unchanged.
        /// </summary>
        private string[] _skinNames = new string[7] {
            "Climber_LightBlue",
            "Climber_Pink",
            "Climber_Yellow",
            "Climber_Red",
            "Climber_Blue",
            "Climber_Green",
            "Climber_Orange"
        };

        private SkeletonAnimation _skeletonAnimation;
        private Spine.Animation _hitAnimation;
        public float spawnAnimationLength = 0.5f;

        /// <summary>
        /// A Climb direction must be one of these three keys, as the lookup has no fallback.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _animationForDirection = new System.Collections.Generic.Dictionary<int, string> () {
            { BoardNeighbors.NORTH, "Move_up"},
            { BoardNeighbors.NORTH_WEST, "Move_ScreenLeft" },
            { BoardNeighbors.NORTH_EAST, "Move_ScreenRight" }
        };

        void Awake ()
        {
            _skeletonAnimation = GetComponentInChildren<SkeletonAnimation> ();
        }

        void OnEnable()
        {
            // The reset is applied only when both the component and its animation state exist when
            // the object is enabled.
            if (_skeletonAnimation != null && _skeletonAnimation.state != null) {
                _skeletonAnimation.state.SetAnimation (0, RESET_ANIMATION, false);
            }
        }

        public override float OnEvent(ItemEvents.Event itemEvent) {
            float duration = 0f;

            switch (itemEvent.id) {
                case ItemEventId.UpdateColor:
                    duration = itemEvent.delay;
                    StartCoroutine(DelayedUpdateColor(duration, (int) itemEvent.options["color"]));
                    break;

                case ItemEventId.Climb:
                    var direction = (int) itemEvent.options["direction"];
                    var animationName = _animationForDirection [direction];
                _skeletonAnimation.state.SetAnimation(0, animationName, false);
                // Queues the looping idle behind the move with a 1 second delay, so the climber
                // returns to idle without another event.
                _skeletonAnimation.state.AddAnimation(0, IDLE_ANIMATION, true, 1f);
                    duration = itemEvent.delay;
                    break;

                case ItemEventId.Dissolve:
                    // Dissolve waits the event delay through Invoke, yet the returned duration is
                    // a fixed 1 second that does not include that delay.
                    Invoke ("DelayedDissolve", itemEvent.delay);
                    duration = 1f;
                    break;

                case ItemEventId.Appear:
                    _skeletonAnimation.state.SetAnimation(0, APPEAR_ANIMATION, false);
                    // spawnAnimationLength sets the delay before the idle loop follows the spawn.
                    _skeletonAnimation.state.AddAnimation(0, IDLE_ANIMATION, true, spawnAnimationLength);
                    duration = 1f;
                    break;
            }

            return duration;
        }

        private void DelayedDissolve() {
            _skeletonAnimation.state.SetAnimation (0, DISSOLVE_ANIMATION, false);
        }

        System.Collections.IEnumerator DelayedUpdateColor(float delay, int color) {
            yield return new WaitForSeconds(delay);
            if (color >= 0 && color < _skinNames.Length)
                _skeletonAnimation.skeleton.SetSkin(_skinNames[color]);
        }
    }
}
