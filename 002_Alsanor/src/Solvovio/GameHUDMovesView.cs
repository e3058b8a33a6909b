/*
 * Shows the remaining-moves panel. movesText sets the caption, SetEventActive swaps the
 * backgrounds and text materials between the normal and event looks, and movesLeftWarn starts or
 * stops the Animation on the same GameObject. _isAnimating remembers the last state, so setting
 * the same warning value again neither restarts nor stops the animation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0649
namespace Alsanor.Solvovio
{
	public class GameHUDMovesView : MonoBehaviour
	{
		public TextMeshProUGUI movesAmountLabel;
		public TextMeshProUGUI movesLabel;

		public GameObject normalBackground;
		public GameObject eventBackground;

		public Material normalTextMaterial;
		public Material eventTextMaterial;

		private bool _isAnimating;
		private Animation _animation;

		public string movesText
		{
			set
			{
				movesLabel.text = value;
			}
		}

		public bool movesLeftWarn
		{
			set
			{
				SetMovesLeftAnimation(value);
			}
		}

		void Awake()
		{
			// The Animation must sit on this GameObject and be fetched here before movesLeftWarn
			// is first set.
			_animation = GetComponent<Animation>();
		}

		public void SetEventActive(bool active)
		{
			normalBackground.SetActive(!active);
			eventBackground.SetActive(active);

			movesAmountLabel.fontSharedMaterial = !active ? normalTextMaterial : eventTextMaterial;
			movesLabel.fontSharedMaterial = !active ? normalTextMaterial : eventTextMaterial;
		}

		private void SetMovesLeftAnimation(bool shouldAnimate)
		{
			// Returns early when the requested state already matches the current one.
			if (shouldAnimate && _isAnimating || !shouldAnimate && !_isAnimating)
			{
				return;
			}
			if (shouldAnimate)
			{
				_animation.Play();
			}
			else
			{
				_animation.Stop();
			}
			_isAnimating = shouldAnimate;
		}
	}
}
