/*
 * Shows the level score as a number and a progress bar with up to three stars. Init places the
 * star views along the bar and stores the thresholds. SetScore either jumps straight to a value or
 * sets a target that Update counts toward frame by frame. Each refresh activates any newly reached
 * stars, which raises onStarActivated, and maps the score onto the bar piecewise between star
 * positions.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	public class ScoreView : MonoBehaviour
	{
		private const float secondsToFillTheWholeBar = 8f;
		private const int starCount = 3;

		public TextMeshProUGUI progressLabel;
		public StarView[] starViews;
		public Image bar;
		public float maxStarPosition;
		public float minProgressBarFill;
		public float maxProgressBarFill;

		private int _value;
		private int _targetValue;
		private int _stars;
		private string _thousandsSeparator;
		private IList<int> _starThresholds;
		private bool _isInitialized;
		private float _animationSpeed;
		/// <summary>
		/// Fractions of the bar where the stars sit. They are used both to place the star views and
		/// as the bar progress at each threshold.
		/// </summary>
		private IList<float> _starPositions = new List<float> {.333f, .666f, 1f};
		private Action<int> _onStarActivated = (int a) => {};
		public event Action<int> onStarActivated 
		{
			add {
				_onStarActivated += value;
			}
			remove {
				_onStarActivated -= value;
			}
		}

		/// <summary>
		/// Only the first call has any effect. The star positions list has three entries, so
		/// starViews may hold at most three views.
		/// </summary>
		public void Init(IList<int> starValues, string thousandsSeparator)
		{
			if (_isInitialized)
			{
				return;
			}
			_isInitialized = true;
			_starThresholds = starValues;
			_value = 0;
			_stars = 0;
			_thousandsSeparator = thousandsSeparator;

			for (var i = 0; i < starViews.Length; i++)
			{
				var starView = starViews[i];
				starView.transform.localPosition = new Vector3(maxStarPosition * _starPositions[i], 0, 0);
				starView.Reset();
			}
			UpdateView();
		}

		public void SetScore(int value, bool animated)
		{
			if (animated)
			{
				_targetValue = value;
				// Speed is set to the whole gap per second, so the count takes about one second to
				// arrive. For example, going from 0 to 600 gives a speed of 600; at 60 fps this
				// adds about 10 per frame.
				_animationSpeed = _targetValue - _value;
			}
			else
			{
				//instantly update everything
				_targetValue = value;
				_value = value;
				_animationSpeed = 0;
				UpdateView();
			}
		}

		private void Update()
		{
			if (_value < _targetValue)
			{
				// A step of at least 1 keeps the count moving even when speed times deltaTime
				// rounds down to zero. Overshoot is clamped to the target.
				_value += Math.Max(1, (int) (_animationSpeed * Time.deltaTime));
				if (_value > _targetValue)
				{
					_value = _targetValue;
				}
				UpdateView();
			}
		}

		private void UpdateStars()
		{
			// The loop starts at the number of stars already earned, so stars are never taken
			// back. The event fires only for a star whose view was not already activated.
			for (var i = _stars; i < _starThresholds.Count; i++)
			{
				if (_value >= _starThresholds[i])
				{
					if (!starViews[i].IsActivated)
					{
						_onStarActivated(i);
					}
					starViews[i].Activate();
					_stars = i + 1;
				}
			}
		}

		private float CalculateAnimationSpeed()
		{
			float animationSpeed;
			var currentStarThreshold = _stars <= 0 ? 0 : _starThresholds[_stars - 1];
			var nextStarThreshold = _stars >= starCount ? _starThresholds[starCount - 1] : _starThresholds[_stars];
			var currentStarPosition = _stars <= 0 ? 0f : _starPositions[_stars - 1];
			var nextStarPosition = _stars >= starCount ? _starPositions[starCount - 1] : _starPositions[_stars];

			if (nextStarThreshold > currentStarThreshold && nextStarPosition > currentStarPosition)
			{
				animationSpeed = (nextStarThreshold - currentStarThreshold) /
								(nextStarPosition - currentStarPosition) / secondsToFillTheWholeBar;
			}
			else
			{
				animationSpeed = nextStarThreshold / secondsToFillTheWholeBar;
			}

			return animationSpeed;
		}

		private void UpdateView()
		{
			UpdateStars();

			float progress;
			// Needs a threshold at index _stars, so below three stars at least three thresholds
			// must be present.
			if (_stars < starCount)
			{
				var currentStarThreshold = _stars <= 0 ? 0 : _starThresholds[_stars - 1];
				var nextStarThreshold = _starThresholds[_stars];
				// When two thresholds are equal, the segment counts as full instead of dividing by
				// zero.
				var diff = nextStarThreshold > currentStarThreshold ? (float) (_value - currentStarThreshold) /
								(nextStarThreshold - currentStarThreshold) : 1f;
				var currentStarPosition = _stars <= 0 ? 0f : _starPositions[_stars - 1];
				var nextStarPosition = _starPositions[_stars];
				// For example, with thresholds 100, 200, 300 and a score of 150, one star is
				// earned and the segment is half done, so progress is .333 + (.666 − .333) × .5 ≈
				// .5.
				progress = currentStarPosition + (nextStarPosition - currentStarPosition) * diff;
			}
			else
			{
				//We reached the end, no more stars left
				progress = 1f;
			}

			// Progress from 0 to 1 is mapped into the configured fill range of the bar image.
			bar.fillAmount = Mathf.Lerp(minProgressBarFill, maxProgressBarFill, progress);
			progressLabel.text = NumberHelpers.FormatWithThousandsSeparator(_value, _thousandsSeparator);
		}
	}
}
