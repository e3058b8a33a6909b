/*
 * Turns the view's tab requests into open, switch or close decisions, setting
 * uiState.sidebar.open, playing the matching sound and asking the view to animate. Each animation
 * registers a UI transition, and OnSwitchTabFinished unregisters it. _previousTab is reset on each
 * show. Screen state changes slide the whole sidebar in or out, and the back button closes the
 * panel or sends the Android app to the background.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class SidebarMediator : ManagedMediator<ISidebarView>
    {
        [Inject]
        public IUIState uiState { get; set; }

        /// <summary>
        /// Open tab as this mediator sees it, -1 when the panel is closed.
        /// </summary>
        private int _previousTab = -1;

        protected override void WireUp()
        {
            base.WireUp();

            view.onSwitchTab += OnSwitchTab;
            view.onSwitchTabFinished += OnSwitchTabFinished;
        }

        protected override void TearDown()
        {
            base.TearDown();
            
            view.onSwitchTab -= OnSwitchTab;
            view.onSwitchTabFinished -= OnSwitchTabFinished;
        }

        protected override void OnShow()
        {
            base.OnShow();
            _previousTab = -1;
        }

        private void OnSwitchTab(int tabIndex)
        {
            if (IsAcceptingInput()) {

                // Any negative index means close the panel; so does the open tab tapped again, as the
                // view closes it then.
                if (tabIndex == _previousTab) tabIndex = -1;
                // Traced: closed (-1), tap 2 opens with the open sound, tap 1 switches, and tap 1
                // again becomes -1 and closes.
                if (tabIndex >= 0) {
                    if (_previousTab < 0) {
                        uiState.sidebar.open = true;
                        audioService.Play(AudioId.SideBarOpen);
                    }
                    else {
                        audioService.Play(AudioId.SideBarTabSwitch);
                    }
                }
                else {
                    uiState.sidebar.open = false;
                    audioService.Play(AudioId.SideBarClosed);
                }
                _previousTab = tabIndex;

                // The view runs this callback only when it actually starts an animation, so each
                // registration is matched by its finished event.
                view.SwitchTabTo(tabIndex, () => { uiTransitionState.RegisterTransition(); });
            }
        }

        private void OnSwitchTabFinished()
        {
            uiTransitionState.UnregisterTransition();
        }

        protected override void OnStateChanged()
        {
            base.OnStateChanged();
            
            bool isVisible = uiFlow.GetViewState(_screenId) == UIFlow.ViewState.Active;
            
            view.TriggerAnimation(isVisible ? "In" : "Out");
            // When the screen is not active, -1 closes the panel along with the Out animation.
            view.SwitchTabTo(isVisible ? _previousTab : -1, () => { uiTransitionState.RegisterTransition(); });
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(() => {

                if (uiState.sidebar.open) {
                    // Going through OnSwitchTab keeps state, sound and transition bookkeeping the
                    // same as a tap.
                    OnSwitchTab(-1);
                }
                else {
                    // Minimize app in Android
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    // moveTaskToBack(true) puts the whole task behind other apps instead of
                    // finishing the activity.
                    AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    activity.Call<bool>("moveTaskToBack", true);
                }
            });
        }
    }
}
