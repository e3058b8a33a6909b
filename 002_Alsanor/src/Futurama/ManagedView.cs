/*
 * Animates a managed view in and out while keeping a shared transition state informed. Show
 * ensures an orientation screen exists and is active, then plays the Show trigger after waiting
 * out the transition time other views have registered. Hide plays the Hide trigger and afterwards
 * deactivates and destroys the screen and runs the caller's callback. Each animation runs in a
 * coroutine that counts itself in the shared state for its whole length, which makes other views
 * wait and makes the mediator ignore input meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class ManagedView : OrientatedView, IManagedView
	{
        private const float MAX_UI_TRANSITION_DURATION = 2;
		private Animator animator;
        public IUITransitionState uiTransitionState { private get; set; }

        private bool _inTransition = false;

        protected override void Awake()
        {
            if (animator == null)
            {
                // Without an Animator, Show skips animation and Hide completes at once.
                animator = GetComponent<Animator>();
            }

            base.Awake();
        }

		public virtual void Show() {
            if (_currentView == null)
            {
                SetOrientation(_currentOrientation);
            }

            if (!_currentView.gameObject.activeSelf)
            {
                _currentView.gameObject.SetActive(true);
            }

            if (animator != null) {
                TriggerAnimation("Show", true);
            }
        }

        public virtual void Hide(System.Action callback) {
            if (animator != null) {
                TriggerAnimation ("Hide", false, () => OnHide (callback));
            } else {
                OnHide (callback);
            }
        }

        private void OnHide(System.Action callback) {
            if (_currentView != null && _currentView.gameObject.activeSelf)
            {
                _currentView.gameObject.SetActive(false);
            }
            CleanupCurrentView();
            callback.Invoke();
        }

        public override void Remove()
        {
            IUIRootView rootView = GetComponentInParent(typeof(IUIRootView)) as IUIRootView;
            if (rootView != null) {
                // Drops this view's entry from the enclosing root so the id no longer maps to a
                // removed view.
                rootView.attachedPrefabs.Remove (viewId);
            }
            base.Remove();
        }

        public void TriggerAnimation(string animationTrigger, bool delayStart = false, System.Action callback = null)
        {
            StartCoroutine (TriggerAnimationCoroutine (animationTrigger, callback, delayStart));
        }

        private IEnumerator TriggerAnimationCoroutine(string animationTrigger, System.Action callback = null, bool delayStart = false)
        {
            float waitingTime = 0;
            // Animations of one view run one after another; a new trigger waits for the previous
            // coroutine and asserts after two seconds.
            while (_inTransition) {
                yield return null;
                waitingTime += Time.deltaTime;
                Log.Assert(waitingTime < MAX_UI_TRANSITION_DURATION, string.Format("WAITING FOR UI TRANSITION DURATION EXCEEDS MAXIMUM ALLOWED {0} > {1}", waitingTime, MAX_UI_TRANSITION_DURATION));
            }
            HandleRegisterTransition ();

            if (delayStart) {
                // Waiting one frame first lets durations registered by other views' coroutines
                // during this frame count toward the wait.
                yield return null;
                yield return new WaitForSeconds (uiTransitionState.transitionDuration);
            }

            if (animator != null) {
                animator.SetTrigger (animationTrigger);

                // A provisional 0.2 second duration is published at once, because the real clip
                // length can only be read after the animator has entered the new state two frames
                // later.
                uiTransitionState.RegisterTransitionDuration(0.2f);
                yield return null;
                yield return null; // wait for animator

                float animationDuration = animator.GetCurrentAnimatorStateInfo (0).length;  
                Log.Assert(animationDuration < MAX_UI_TRANSITION_DURATION, string.Format("UI TRANSITION DURATION EXCEEDS MAXIMUM ALLOWED {0} > {1}", animationDuration, MAX_UI_TRANSITION_DURATION));
                // For example, a 3.5 second clip is cut to a 2 second wait.
                animationDuration = Mathf.Min(animationDuration, MAX_UI_TRANSITION_DURATION);

                uiTransitionState.RegisterTransitionDuration(animationDuration);
                yield return new WaitForSeconds(animationDuration);
            }

            HandleUnregisterTransition ();

            if (callback != null) {
                callback.Invoke ();
            }
        }

        private void HandleRegisterTransition() {
            uiTransitionState.RegisterTransition ();
            _inTransition = true;
        }

        private void HandleUnregisterTransition() {
            _inTransition = false;
            uiTransitionState.UnregisterTransition ();
        }

        protected override void OnDestroy()
        {
            // Coroutines of a destroyed MonoBehaviour stop, so the counter is released here;
            // otherwise transitionsActive would stay true and mediators would refuse input.
            if (_inTransition) {
                HandleUnregisterTransition();
            }
            base.OnDestroy();
        }
	}
}
