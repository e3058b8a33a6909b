/*
 * Binds a mediator to an orientation-switching view. On register it hooks the view's events, looks
 * up its screen id in the UI flow, lets the view build the screen for the current orientation, and
 * then follows later orientation changes. Each time the view instantiates a screen, wireUp casts
 * it to T and calls WireUp; tearDown and removal unhook again.
 */
using UnityEngine;
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;
using Alsanor.Strange.Mediators.Injection;

namespace Alsanor.Futurama
{
	public class OrientatedMediator<T> : IOrientatedMediator where T : IWireableView
	{
        [Inject] public IMediatorCache mediatorCache { get; set; }
        [Inject] public MediateViewSignal mediateView { get; set; }
        [Inject] public IUIFlow uiFlow { get; set; }
        [Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
        [Inject] public IAudioService audioService { get; set; }
        [Inject] public IScreenOrientationService orientationService { get; set; }

		public System.Type viewType { get { return typeof(T); } }
		public T view { get; set; }

        protected IOrientatedView _orientatedView;
        protected string _screenId;

        public virtual void SetView(IMediatableView v) {
            _orientatedView = v as OrientatedView;
        }
		
		public virtual void OnRegister () {
            // Handlers are attached before SetOrientation below, because building the screen fires
            // wireUp immediately.
            _orientatedView.wireUp += WireUpIntern;
            _orientatedView.tearDown += TearDown;

            _screenId = uiFlow.GetScreenId(_orientatedView.viewId);

			_orientatedView.mediate += Mediate;
            _orientatedView.cleanUp += CleanUp;

			_orientatedView.SetOrientation (orientationService.currentOrientation);
			orientationService.orientationHasChanged += OnOrientationChanged;
		}
		
		public virtual void OnRemove () {
            // TearDown runs first so subclasses release the current screen before the view is
            // removed.
            TearDown();
			_orientatedView.wireUp -= WireUpIntern;
            _orientatedView.tearDown -= TearDown;
            _orientatedView.mediate -= Mediate;
            _orientatedView.cleanUp -= CleanUp;
			_orientatedView.Remove ();
			
			orientationService.orientationHasChanged -= OnOrientationChanged;
		}

        private void WireUpIntern() {
            // Throws InvalidCastException if the instantiated screen is not a T.
            view = (T)_orientatedView.currentView;
            WireUp();
        }

        protected virtual void WireUp() { }
        protected virtual void TearDown() { }

        public virtual void RefreshView() { }

        protected virtual void Mediate(Alsanor.Strange.Mediators.IMediatableView view) {
            mediateView.Dispatch (view);
        }
		
		protected virtual void CleanUp() {
            // ManagedMediator passes this as the hide callback, so a finished hide removes the
            // mediator from the injected cache.
            mediatorCache.Remove(this);
		}
		
		protected virtual void OnOrientationChanged(ScreenOrientation newOrientation) {
			_orientatedView.SetOrientation (newOrientation);
		}
	}
}
