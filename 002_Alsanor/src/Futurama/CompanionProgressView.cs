/*
 * Shows companion progress on a bar, scaling partial values and playing a full-charge animation
 * with a camera shake when progress reaches exactly 1.
 */
using UnityEngine;

namespace Alsanor.Futurama{
	public class CompanionProgressView : MonoBehaviour {
		private const string ANIMATION_TRANSITION = "show";
		public CompanionProgressBarsView bar;
		private bool _isAnimating = false;
		private CameraShake _cameraShake;
		private float _value = -1;
		public float progressBarMultiplier = 0.9f;
		
		void Awake() {
			_cameraShake = FindObjectOfType<CameraShake>();
			bar.SetProgress(0, false);
		}
		
		public void SetProgress(float progress) {
			// Updates are ignored while the full-charge animation runs, until AnimationFinished
			// clears the flag.
			if (!_isAnimating && progress != _value) {
				if (progress == 1) {
					_isAnimating = true;
					
					bar.AnimateFullCharge(AnimationFinished);
				} else {
					// With the default multiplier, 0.5 is shown as 0.45.
					progress *= progressBarMultiplier;
					bar.SetProgress(progress, true);
				}
				
				_value = progress;
			}
		}
		
		/// <summary>
		/// Given to AnimateFullCharge as its completion callback.
		/// </summary>
		public void AnimationFinished() {
			_cameraShake.StartShake(0.3f);
			_isAnimating = false;
		}
	}
	
}
