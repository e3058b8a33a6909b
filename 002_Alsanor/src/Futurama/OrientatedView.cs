/*
 * Keeps one instantiated child screen that matches the screen orientation, chosen from a portrait
 * prefab and an optional landscape prefab. SetOrientation maps the orientation to one of the two,
 * replaces the current screen if the mapping differs, and raises wireUp. Replacing or clearing a
 * screen raises tearDown before the old screen is destroyed.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class OrientatedView : Alsanor.Strange.Mediators.MediatableView, IOrientatedView
	{
		public WireableView _portraitScreen;
		public WireableView _landscapeScreen;
		protected ScreenOrientation _currentOrientation;
		protected WireableView _currentView;
        public event System.Action wireUp;
        public event System.Action tearDown;
		
        public Alsanor.Strange.Mediators.IMediatableView currentView { get { return _currentView; } }

        public override Type GetViewType()
        {
            return _portraitScreen.GetComponent(typeof(Alsanor.Strange.Mediators.IMediatableView)).GetType();
        }
		
		public virtual void SetOrientation(ScreenOrientation newOrientation) {
			ScreenOrientation currentOrientation = FilterOrientation (newOrientation);
			// There is no rebuild when the mapped orientation is unchanged and a screen exists, so
			// LandscapeLeft followed by LandscapeRight keeps the same instance.
			if (currentOrientation == _currentOrientation && _currentView != null) return;
			_currentOrientation = currentOrientation;
			CleanupCurrentView ();
			
			switch (_currentOrientation){
			case ScreenOrientation.Portrait:
				InstantiateOrientatedView (_portraitScreen);
				break;
			case ScreenOrientation.LandscapeLeft:
				InstantiateOrientatedView (_landscapeScreen);
				break;
			default:
				Log.Warning ("ORIENTATED VIEW : UNKNOWN ORIENTATION " + currentOrientation);
				break;
			}

            wireUp.Invoke();
		}

		public void CleanupCurrentView() {
			if (_currentView != null) {
                // Subscribers hear tearDown while the screen object still exists; Destroy takes
                // effect at frame end, but the reference is cleared now.
                tearDown.Invoke();
				Destroy (_currentView.gameObject);
				_currentView = null;
			}
		}
		
		private ScreenOrientation FilterOrientation(ScreenOrientation newOrientation) {
			// The result is Portrait unless a landscape prefab exists and the device is in either
			// landscape direction; for example, PortraitUpsideDown gives Portrait and
			// LandscapeRight gives LandscapeLeft.
			ScreenOrientation currentOrientation = ScreenOrientation.Portrait;
			if (hasLandscapeScreen) {
				if(newOrientation == ScreenOrientation.LandscapeLeft || newOrientation == ScreenOrientation.LandscapeRight){
					currentOrientation = ScreenOrientation.LandscapeLeft;
				}
			}
			return currentOrientation;
		}
		
		protected virtual void InstantiateOrientatedView(WireableView prefab){
			_currentView = GameObject.Instantiate(prefab.gameObject).GetComponent<WireableView>();
			_currentView.orientatedView = this;
			// Parenting with worldPositionStays false keeps the prefab's local layout before
			// SetToStreched is applied.
			_currentView.transform.SetParent(transform, false);
			_currentView.transform.localPosition = Vector3.zero;
            (_currentView.transform as RectTransform).SetToStreched ();
		}

		private bool hasLandscapeScreen {
			get {
				return _landscapeScreen != null;
			}
		}

        protected override void OnDestroy()
        {
            _landscapeScreen = null;
            _portraitScreen = null;
            base.OnDestroy();
        }
	}
}
