/*
 * Polls the screen orientation each frame and, when it differs from the stored value, raises the
 * prepare event and then the changed event with the new value, in that order. After a change it
 * only accumulates frame time for half a second before polling again, so further flips in that
 * window are picked up afterwards. The static setup method separately turns all autorotation on or
 * off from an Android lock check.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ScreenOrientationService : MonoBehaviour, IScreenOrientationService
	{

        const float DELAY_BETWEEN_ORIENTATION_CHANGED = 0.5f;

        /// <summary>
        /// Starting at the full delay lets the very first Update poll at once instead of waiting
        /// half a second.
        /// </summary>
        float _currentDelay = DELAY_BETWEEN_ORIENTATION_CHANGED;

	    ScreenOrientation _currentOrientation;

        /// <summary>
        /// Seeded with an empty delegate so it can be invoked without a null check even when nobody
        /// has subscribed.
        /// </summary>
        Action<ScreenOrientation> _prepareOrientationChangeEvent = delegate {};
        public event Action<ScreenOrientation> prepareOrientationChange
        {
            add { _prepareOrientationChangeEvent += value; }
            remove { _prepareOrientationChangeEvent -= value; }
        }

        Action<ScreenOrientation> _orientationHasChangedEvent = delegate {};
        public event Action<ScreenOrientation> orientationHasChanged
        {
            add { _orientationHasChangedEvent += value; }
            remove { _orientationHasChangedEvent -= value; }
        }

        public ScreenOrientation currentOrientation
        {
            get { return _currentOrientation; }
        }

	    void Start () 
		{
		    _currentOrientation = Screen.orientation;
		}
	
		void Update () 
		{
            if(_currentDelay < DELAY_BETWEEN_ORIENTATION_CHANGED)
            {
                _currentDelay += Time.deltaTime;
                return;
            }

		    var newValue = Screen.orientation;
		    if (newValue != _currentOrientation)
		    {
		        _currentOrientation = newValue;
                Log.Info("DEVICE ORIENTATION : SCREEN ORIENTATION CHANGED TO " + _currentOrientation);
		        
                _prepareOrientationChangeEvent(_currentOrientation);
                _orientationHasChangedEvent(_currentOrientation);
                // Restarts the pause; at 60 fps roughly 30 frames then skip polling.
                _currentDelay = 0;
		    }
		}

		public static void SetupScreenOrientation()
		{
			var rotation = true;
			rotation = AndroidRotationLockUtil.AllowAutorotation ();

			Screen.orientation = rotation ? ScreenOrientation.AutoRotation : ScreenOrientation.Portrait;
			Screen.autorotateToLandscapeLeft = rotation;
			Screen.autorotateToLandscapeRight = rotation;
			Screen.autorotateToPortrait = rotation;
			Screen.autorotateToPortraitUpsideDown = rotation;

		    Log.Info("DEVICE ORIENTATION ENABLED = " + rotation);
            Log.Info("SCREEN ORIENTATION NEW: " + Screen.orientation);
		}
	}
}
