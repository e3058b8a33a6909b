/*
 * Counts the views currently animating and remembers the longest duration registered while any of
 * them are.
 */
using System;

namespace Alsanor.Futurama
{
	public class UITransitionState : IUITransitionState
	{
		private int _amountViewsInTransition;
		private float _transitionDuration;
        public bool transitionsActive { get { return _amountViewsInTransition > 0; } }
        public int amountViewsInTransition { get { return _amountViewsInTransition; } }
        public float transitionDuration { get { return _transitionDuration; } }

		public UITransitionState() { }

		public void RegisterTransition() {
			_amountViewsInTransition++;
		}

		public void UnregisterTransition() {
			_amountViewsInTransition--;
            Log.Assert(_amountViewsInTransition >= 0, "_amountViewsInTransition should never be less then 0");
            if (_amountViewsInTransition < 1) {
                // The duration resets only when the last view unregisters; for example, if 0.2 and
                // then 0.5 are registered, 0.5 is kept until the count drops to zero.
                _transitionDuration = 0;
            }
		}

        public void RegisterTransitionDuration(float duration) {
            _transitionDuration = Math.Max(duration, _transitionDuration);
        }
	}
}
