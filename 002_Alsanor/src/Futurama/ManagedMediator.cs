/*
 * Extends the orientation mediator with show and hide driven by UI flow state. On each
 * UITransitionSignal it compares the flow's current state for its screen with the cached
 * _viewState and, on a change, shows or hides the managed view. Showing subscribes to the back
 * button; hiding unsubscribes it and, once the hide finishes, removes the mediator from the cache.
 * Input callbacks can be wrapped so they run only while the screen is active and no view
 * transition is running.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ManagedMediator<T> : OrientatedMediator<T>, IManageMediator where T : IWireableView
	{
        [Inject] public UITransitionSignal uiTransitionSignal { get; set; }
        [Inject] public OnBackButtonPressedSignal onBackButtonPressed { get; set; }
        [Inject] public IUITransitionState uiTransitionState { get; set; }

        protected UIFlow.ViewState _viewState;
        protected IManagedView _managedView;

        public override void SetView(Alsanor.Strange.Mediators.IMediatableView v)
        {
            // The view must be a ManagedView; otherwise _managedView stays null and OnRegister
            // fails when it assigns the transition state.
            _managedView = v as ManagedView;
            base.SetView(v);
        }

        public override void OnRegister() {
            base.OnRegister();
            _managedView.uiTransitionState = uiTransitionState;
            uiTransitionSignal.AddListener(HandleUITransitionSignal);
        }

		public override void OnRemove () {
			base.OnRemove ();
			uiTransitionSignal.RemoveListener (HandleUITransitionSignal);
		}

        /// <summary>
        /// The target stack argument is ignored; only a difference between the flow state and the
        /// cached state triggers work, so repeated signals for an unchanged screen do nothing.
        /// </summary>
        protected virtual void HandleUITransitionSignal(string targetScreenStack)
        {
            if (uiFlow.GetViewState(_screenId) != _viewState)
            {
                OnStateChanged();
            }
        }

        protected virtual void OnStateChanged()
        {
            switch (uiFlow.GetViewState(_screenId))
            {
                case UIFlow.ViewState.Active:
                    _viewState = UIFlow.ViewState.Active;
                    OnShow();
                    break;
                case UIFlow.ViewState.Background:
                    // Going from Active to Background keeps the view shown and its back-button
                    // listener in place, while going from Hidden to Background shows it.
                    bool wasActive = _viewState == UIFlow.ViewState.Active;
                    _viewState = UIFlow.ViewState.Background;
                    if (!wasActive)
                    {
                        OnShow();
                    }
                    break;
                case UIFlow.ViewState.Hidden:
                    _viewState = UIFlow.ViewState.Hidden;
                    OnHide();
                    break;
                default:
                    break;
            }
        }

        protected virtual void OnShow()
        {
            // Update orientation before showing to avoid animation bug
            _orientatedView.SetOrientation(orientationService.currentOrientation);
            _managedView.Show();
            RefreshView();
            onBackButtonPressed.AddListener(OnBackButtonPressed);
        }

        protected virtual void OnHide()
        {
            onBackButtonPressed.RemoveListener(OnBackButtonPressed);
            _managedView.Hide(CleanUp);
        }

        protected virtual System.Action ExecuteIfAcceptingInput(System.Action callback)
        {
            // The check runs when the returned action is invoked, not when it is built.
            return (() => IfAcceptingInput(callback) );
        }

		protected virtual void IfAcceptingInput(System.Action callback) {
			if (IsAcceptingInput())
			{
				callback.Invoke ();
			}
		}
		
		protected virtual bool IsAcceptingInput() {
			return (_viewState == UIFlow.ViewState.Active) && !uiTransitionState.transitionsActive;
		}

        protected override void OnOrientationChanged(ScreenOrientation newOrientation)
        {
            // Hidden views ignore orientation changes, so no screen is instantiated while hidden.
            if (_viewState == UIFlow.ViewState.Active || _viewState == UIFlow.ViewState.Background)
            {
                base.OnOrientationChanged(newOrientation);
            }
        }

		protected virtual void OnBackButtonPressed() { }
	}
}
