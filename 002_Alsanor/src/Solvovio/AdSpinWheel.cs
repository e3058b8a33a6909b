/*
 * Drives a prize wheel through one spin and its reward animation. A caller first stores the prize
 * object and where it should fly with SetAnimatingPrize, then calls BeginSpinWheel with a prize
 * index. That chains coroutines: a pre-spin clip, a tweened slow-down onto the prize's segment
 * while the arrow reacts to passing pins, onSpinEnd, an optional jackpot flash, the prize reveal
 * and fly-up, then onApplyReward. The coroutines talk through shared private fields such as
 * _prizeId, _isWheelSlowing and _animatingPrize rather than through arguments.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
	public class AdSpinWheel : MonoBehaviour
	{
		const int SEGMENT_COUNT = 9;
		/// <summary>
		/// With the 24° special segment, the eight other segments fill the rest of the wheel: 8 ×
		/// 42 + 24 = 360.
		/// </summary>
		const float SEGMENT_DEGREES = 42f;
		const float SPECIAL_SEGMENT_DEGREES = 24f;
		const float WHEEL_SLOWING_DURATION = 5f;
		const float WHEEL_NUM_SPINS = 2;
		const Ease WHEEL_SPIN_EASING = Ease.OutQuint;
		/// <summary>
		/// Seconds before the slow-down ends at which the arrow stops tracking pins and goes back
		/// to its bounce animation.
		/// </summary>
		const float WHEEL_RESOLVE_OFFSET = 1.0f;

		const float PRIZE_FLYUP_DURATION = 1;
		const float PRIZE_REVEAL_DURATION = 1.5f;
		const float JACKPOT_FLASH_DURATION = 1f;

		/// <summary>
		/// Horizontal reach, in world units, within which a pin to the right of and above this
		/// object deflects the arrow. It is negative because the offsets it is compared with are
		/// negative.
		/// </summary>
		const float ARROW_MOVEMENT_DISTANCE = -122;
		const float ARROW_MOVEMENT_ANGLE = -30f;

		const float ARROW_MOVEMENT_DISTANCE_SPECIAL = -70;
		const float ARROW_MOVEMENT_ANGLE_SPECIAL = -20f;

		public GameObject[] prizeIcons;
		public GameObject jackpotPrizePosition;

		public TextMeshProUGUI[] prizeLabels;
		public GameObject wheelRota;
		public GameObject spinButton;
		public AnimationClip wheelRotaPreSpin;

		public AnimationClip wheelSegmentsFlashing;
		public AnimationClip wheelLightsFlashing;
		public Animation wheelLightsAnim;

		public Animation arrowBounceAnim;

		public Animation puffAnim;
		public Animation jackpotGlowAnim;

		public Transform arrow;

		public List<Transform> pins;

		public Action onApplyReward = () => { };
		public Action onSpinEnd = () => { };

		Animation _wheelAnim;

		/// <summary>
		/// Scratch values reused by several methods. Each user reloads the value before changing
		/// it, so nothing carries over between calls.
		/// </summary>
		Vector3 _tempRotation;
		Vector2 _tempSize;
		Color _tempColor;

		Vector3 _prizeEndPosition;
		GameObject _animatingPrize;

		bool _isJackpot;
		bool _isWheelSlowing;
		int _prizeId;
		bool _useEndingPuffAnim;
		bool _usejackpotPrizePosition;
		Coroutine _rotateToAngle;

		void Awake()
		{
			_wheelAnim = wheelRota.GetComponent<Animation>();
		}

		/// <summary>
		/// _animatingPrize must be set through SetAnimatingPrize before every call, because DoFlyUp
		/// clears it at the end of each spin.
		/// </summary>
		public void BeginSpinWheel(int prizeId)
		{
			_prizeId = prizeId;
			StartCoroutine(DoSpinWheel());
		}

		public void SetAnimatingPrize(GameObject prizeIcon, Vector3 position, bool isJackpot, bool useEndingPuffAnim)
		{
			_animatingPrize = prizeIcon;
			_prizeEndPosition = position;
			_isJackpot = isJackpot;
			_useEndingPuffAnim = useEndingPuffAnim;
			_usejackpotPrizePosition = false;
		}

		/// <summary>
		/// Starts the reward sequence without spinning. _isJackpot ends up true whatever isJackpot
		/// is passed, so the flash and glow always run.
		/// </summary>
		public void AnimateJackpotReward(GameObject prizeIcon, Vector3 position, bool isJackpot, bool useEndingPuffAnim, bool usePrizeStartPosition)
		{
			_animatingPrize = prizeIcon;
			_prizeEndPosition = position;
			_isJackpot = isJackpot;
			_useEndingPuffAnim = useEndingPuffAnim;
			_usejackpotPrizePosition = usePrizeStartPosition;
			_isJackpot = true;
			StartCoroutine(DoRewardingState());
		}

		public void SetupEventLabels(bool eventActive)
		{
			// The true argument also finds labels on inactive children, so labels can be switched
			// back on.
			foreach (var label in gameObject.GetComponentsInChildren<AdSpinEventLabelView>(true))
			{
				label.gameObject.SetActive(eventActive);
			}
		}

		public void Reset()
		{
			// Snaps the wheel to the centre of the special segment, prize 0, at 12°.
			SetWheelRotation(GetPrizeAngle(0));
		}

		public void EasedReset()
		{
			// Stops any earlier eased reset so that two coroutines never write the rotation at
			// once.
			if (_rotateToAngle != null)
			{
				StopCoroutine(_rotateToAngle);
			}
			_rotateToAngle = StartCoroutine(RotateWheelToAngle(GetPrizeAngle(0), 0.5f));
		}

		System.Collections.IEnumerator RotateWheelToAngle(float angle, float overTime)
		{
			// Lerps the raw Euler z value toward the target without wrapping around 360.
			var e = wheelRota.transform.localEulerAngles;
			var startAngle = e.z;
			var timePassed = 0.0f;
			while (timePassed < overTime)
			{
				// Sine ease-out: at half of overTime the ratio is sin(45°) ≈ 0.71, so most of the
				// turn happens early.
				var ratio = Mathf.Sin(timePassed/overTime * Mathf.PI * 0.5f);
				SetWheelRotation(Mathf.Lerp(startAngle, angle, ratio));
				timePassed += Time.deltaTime;
				yield return null;
			}
			// The loop can exit before the ratio reaches 1, so the exact final angle is set here.
			SetWheelRotation(angle);
		}

		System.Collections.IEnumerator DoSpinWheel()
		{
			yield return StartCoroutine(DoPreSpinState());
			yield return StartCoroutine(DoSlowingState());
			onSpinEnd();
			yield return StartCoroutine(DoRewardingState());
			onApplyReward();
		}

		System.Collections.IEnumerator DoPreSpinState()
		{
			_wheelAnim.Play(wheelRotaPreSpin.name);
			yield return new WaitForSeconds(wheelRotaPreSpin.length);
		}

		System.Collections.IEnumerator DoSlowingState()
		{
			_isWheelSlowing = true;
			StartCoroutine(DoArrowMovement());

			// Example for prize 3: GetPrizeAngle gives 129, so 360 − 129 = 231, plus two full
			// turns gives 951, negated to −951°. A negative target makes the wheel turn the
			// opposite way to the angle layout.
			var prizeAngle = 360 - GetPrizeAngle(_prizeId);
			prizeAngle += 360f * WHEEL_NUM_SPINS;
			prizeAngle *= -1;

			// The tween runs on its own; its completion is not awaited. The fixed waits below
			// match its duration instead.
			DOTween.To(() => { return wheelRota.transform.rotation.z; }, (v) => SetWheelRotation(v), prizeAngle, WHEEL_SLOWING_DURATION).SetEase(WHEEL_SPIN_EASING).WaitForCompletion();

			yield return new WaitForSeconds(WHEEL_SLOWING_DURATION - WHEEL_RESOLVE_OFFSET);
			// Clearing this flag ends the DoArrowMovement loop one second before the wheel stops.
			_isWheelSlowing = false;

			yield return new WaitForSeconds(WHEEL_RESOLVE_OFFSET);
		}

		System.Collections.IEnumerator DoRewardingState()
		{
			if (_isJackpot)
			{
				yield return StartCoroutine(DoJackpotFlash());
			}
			yield return StartCoroutine(DoShowReward());
			yield return StartCoroutine(DoFlyUp());

			yield return 0;
		}

		System.Collections.IEnumerator DoArrowMovement()
		{
			var isArrowInterpActive = false;

			// Prize 0 uses a shorter reach and a smaller tilt.
			var arrowMovementDistance = _prizeId != 0 ? ARROW_MOVEMENT_DISTANCE : ARROW_MOVEMENT_DISTANCE_SPECIAL;
			var arrowMovementAngle = _prizeId != 0 ? ARROW_MOVEMENT_ANGLE : ARROW_MOVEMENT_ANGLE_SPECIAL;

			while (_isWheelSlowing)
			{
				// A pin counts only while it lies right of and above this object, with a
				// horizontal offset between 0 and the reach. The first match in list order wins.
				var activePin = pins.Find(o => transform.position.x - o.position.x < 0 && transform.position.y - o.position.y < 0 && transform.position.x - o.position.x > arrowMovementDistance);
				_tempRotation = arrow.transform.rotation.eulerAngles;
				_tempRotation.z = 0;

				if (activePin != null)
				{
					// The bounce clip is stopped once, when a pin first engages, so it does not
					// fight the manual tilt.
					if (!isArrowInterpActive)
					{
						arrowBounceAnim.Stop();
					}
					isArrowInterpActive = true;
					// Tilt grows with how far the pin has pushed in. Example: an offset of −61
					// with reach −122 gives a ratio of 0.5, so the tilt is −15°.
					_tempRotation.z = Mathf.Lerp(0, arrowMovementAngle, (transform.position.x - activePin.position.x) / arrowMovementDistance);
				}
				else if (isArrowInterpActive)
				{
					isArrowInterpActive = false;
					arrowBounceAnim.Play();
				}
				arrow.transform.localEulerAngles = _tempRotation;
				yield return new WaitForEndOfFrame();
			}
			_tempRotation.z = 0;
			arrow.transform.localEulerAngles = _tempRotation;
			arrowBounceAnim.Play();
		}

		System.Collections.IEnumerator DoJackpotFlash()
		{
			// Only images named "segment" or "prize", in any letter case, flash. Their colours are
			// saved in list order so they can be restored.
			var flashingElements = new List<Image>(wheelRota.transform.GetComponentsInChildren<Image>()).FindAll(o=>o.name.ToLower() == "segment" || o.name.ToLower() == "prize");
			var flashingElementsStartingColor = new List<Color>();
			flashingElements.ForEach(o => {
				o.GetComponent<UIImageLegacyAnimationWrapper>().enabled = true;
				flashingElementsStartingColor.Add(o.color);
			});
			//Play flashing
			_wheelAnim.Play(wheelSegmentsFlashing.name);
			wheelLightsAnim.Play(wheelLightsFlashing.name);
			yield return new WaitForSeconds(JACKPOT_FLASH_DURATION);

			//set images to start colors
			_wheelAnim.Stop();
			// Sampling at time 0 before stopping returns the lights to their first frame instead
			// of leaving them mid-flash.
			wheelLightsAnim[wheelLightsFlashing.name].normalizedTime = 0.0f;
			wheelLightsAnim.Sample();
			wheelLightsAnim.Stop();
			var i = 0;
			// Colours are restored in the same order in which they were saved.
			flashingElements.ForEach(o => {
				o.GetComponent<UIImageLegacyAnimationWrapper>().enabled = false;
				o.color = flashingElementsStartingColor[i++];
			});
		}

		System.Collections.IEnumerator DoShowReward()
		{
			//Jackpot prize glow, 
			if (_isJackpot)
			{
				jackpotGlowAnim.Play();
				jackpotGlowAnim.GetComponent<UIImageLegacyAnimationWrapper>().enabled = true;
				yield return new WaitForSeconds(jackpotGlowAnim.clip.length);
				// Rewinds the glow to its first frame before stopping it.
				jackpotGlowAnim[jackpotGlowAnim.clip.name].time = 0;
				jackpotGlowAnim.Sample();
				jackpotGlowAnim.Stop();
			}

			// The reveal starts either at the jackpot marker or at the icon on the winning
			// segment, selected by _prizeId.
			if (_usejackpotPrizePosition)
			{
				_animatingPrize.transform.position = jackpotPrizePosition.transform.position;
				_animatingPrize.transform.rotation = jackpotPrizePosition.transform.rotation;
			}
			else
			{
				_animatingPrize.transform.position = prizeIcons[_prizeId].transform.position;
				_animatingPrize.transform.rotation = prizeIcons[_prizeId].transform.rotation;
			}

			_animatingPrize.SetActive(true);
			var text = _animatingPrize.GetComponentInChildren<TextMeshProUGUI>();
			var textPos = new Vector3();
			if (text != null)
			{
				// Alpha is reset to 1 here because the previous reveal left the text fully faded.
				text.alpha = 1.0f;
				textPos = text.transform.localPosition;
				var tween = DOTween.Sequence();
				// The label rises 100 units while fading out over the 1.5 s reveal.
				tween.Append(text.transform.DOMoveY(_animatingPrize.transform.position.y + 100f, PRIZE_REVEAL_DURATION).SetEase(Ease.OutQuad));
				tween.Insert(0.0f, DOTween.ToAlpha(() => { return text.color; }, (o) => text.color = o, 0.0f, PRIZE_REVEAL_DURATION).SetEase(Ease.InQuint));
			}

			var icon = _animatingPrize.GetComponent<Image>();
			SetAlphaImage(ref icon, 1.0f);
			// Fades the icon out over one second, independently of the label tween.
			DOTween.To(() => { return icon.color.a; }, (v) => SetAlphaImage(ref icon, v), 0.0f, 1.0f).SetEase(Ease.OutQuint);

			if (_usejackpotPrizePosition)
			{
				puffAnim.transform.position = jackpotPrizePosition.transform.position;
				puffAnim.transform.rotation = jackpotPrizePosition.transform.rotation;
			}
			else
			{
				puffAnim.transform.position = prizeIcons[_prizeId].transform.position;
				puffAnim.transform.rotation = prizeIcons[_prizeId].transform.rotation;
			}
			puffAnim.transform.localScale = Vector3.one;
			puffAnim.gameObject.SetActive(true);
			puffAnim.Play();
			yield return new WaitForSeconds(PRIZE_REVEAL_DURATION);


			if (text != null)
			{
				// The label position is restored after the tween has finished, so the next reveal
				// starts from the original spot.
				yield return new WaitForSeconds(0.5f);
				text.transform.localPosition = textPos;
			}

			puffAnim.gameObject.SetActive(false);
			// This runs even when there was no jackpot, so the glow wrapper is always left
			// disabled.
			jackpotGlowAnim.GetComponent<UIImageLegacyAnimationWrapper>().enabled = false;
		}

		/// <summary>
		/// Does nothing for a null image, so prizes without an Image component still animate.
		/// </summary>
		void SetAlphaImage(ref Image icon, float v)
		{
			if (icon != null)
			{
				_tempColor = icon.color;
				_tempColor.a = v;
				icon.color = _tempColor;
			}
		}

		System.Collections.IEnumerator DoFlyUp()
		{
			Vector3 _targetPosition = _prizeEndPosition;
			var tween = DOTween.Sequence();
			// Y uses InBack and X uses InQuad, which curves the path instead of moving in a
			// straight line.
			tween.Append(_animatingPrize.transform.DOMoveY(_targetPosition.y, PRIZE_FLYUP_DURATION).SetEase(Ease.InBack));
			tween.Insert(0.0f, _animatingPrize.transform.DOMoveX(_targetPosition.x, PRIZE_FLYUP_DURATION).SetEase(Ease.InQuad));

			yield return tween.WaitForCompletion();
			var icon = _animatingPrize.GetComponent<Image>();
			// Blinks the icon in over 0.2 s at the destination, then hides it and waits one second
			// before the object is deactivated.
			SetAlphaImage(ref icon, 0.0f);
			yield return DOTween.To(() => { return icon.color.a; }, (v) => SetAlphaImage(ref icon, v), 1.0f, 0.2f).SetEase(Ease.OutQuint).WaitForCompletion();
			SetAlphaImage(ref icon, 0.0f);
			yield return new WaitForSeconds(PRIZE_FLYUP_DURATION);

			if (_useEndingPuffAnim)
			{
				puffAnim.transform.position = _animatingPrize.transform.position;
				puffAnim.transform.rotation = _animatingPrize.transform.rotation;
				puffAnim.transform.localScale = Vector3.one;
				puffAnim.gameObject.SetActive(true);
				puffAnim.Play();
			}

			_animatingPrize.SetActive(false);
			// Cleared so that each spin needs a fresh SetAnimatingPrize.
			_animatingPrize = null;

			if (_useEndingPuffAnim)
			{
				yield return new WaitForSeconds(puffAnim.clip.length);
				puffAnim.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Returns the centre angle of a segment. Prize 0 is the narrow special segment centred at
		/// 12°. Prize n ≥ 1 starts after it, for example prize 1 gives 0 × 42 + 24 + 21 = 45°.
		/// </summary>
		float GetPrizeAngle(int prize)
		{
			if (prize == 0)
			{
				return 12f;
			}

			return (prize - 1) * SEGMENT_DEGREES + SPECIAL_SEGMENT_DEGREES + 21f;
		}

		void SetWheelRotation(float angle)
		{
			_tempRotation = wheelRota.transform.localEulerAngles;
			_tempRotation.z = angle;
			wheelRota.transform.localEulerAngles = _tempRotation;
			// The spin button trails the wheel by 12°, the centre of the special segment, so it
			// sits at 0° when prize 0 is aligned.
			_tempRotation.z = angle - 12f;
			spinButton.transform.localEulerAngles = _tempRotation;
		}
	} //end of class AdSpinWheel
} //end of namespace Alsanor.Solvovio
