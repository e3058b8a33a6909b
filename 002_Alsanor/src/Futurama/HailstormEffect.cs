/*
 * Plays the hailstorm boost: the effect moves in UI space from the board origin to each hit target
 * in turn, then flies out sideways. Each step's start and end callbacks steer the Animator's
 * direction parameters from the shared _origins/_targets lists, and _currentIndex advances one
 * pair per step. A parallel blend tween scales with step length. Affected item copies are spawned
 * to fall toward each target when the effect arrives there. GetDuration plus the exit time sets
 * secondsUntilRemove.
 */
using System;
using Coconut;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class HailstormEffect : BaseBoostEffect
	{
		const string HORIZONTAL_PARAMETER_NAME = "horizontal";
		const string VERTICAL_PARAMETER_NAME = "vertical";
		const string BLEND_PARAMETER_NAME = "blend";
		const float STOP_VALUE = 0.3f;
		/// <summary>
		/// Step length is mapped to blend as length / 700, capped at 1. For example, a 350-unit
		/// step blends to 0.5 and a 1400-unit step to 1.
		/// </summary>
		const float FULL_BLEND_STEP_LENGTH = 700;

		public GameObject affectedItemPrefab;
        public Animator effectAnimator;

		List<HailstormAffectedItem> _affectedItems;
		int _currentIndex;
		List<Vector3> _origins;
		List<Vector3> _targets;

		public override void Init(IDictionary<string, object> options)
		{
			_origins = new List<Vector3>();
			_targets = new List<Vector3>();
			_currentIndex = 0;

			_affectedItems = new List<HailstormAffectedItem>();

			base.Init(options);

			BoardView boardView = FindObjectOfType<BoardView>();

			List<AcceptHailstormBoost.HailstormHitData> hailstormHitData = (List<AcceptHailstormBoost.HailstormHitData>) options["hailstormHitData"];

			transform.localPosition = ToUISpace(Vector3.zero);
			// _origins[0] is the start, and each target is also pushed as the next origin, so step
			// i always runs from _origins[i] to _targets[i].
			_origins.Add(transform.localPosition);
			// Tracks the timeline as 0.2 plus stepDuration + 0.75 per step. It places the blend
			// tweens and the moment each step's items start.
			float delay = 0.2f;

			Sequence sequence = DOTween.Sequence();
			sequence.SetDelay(0.2f);
			for (int i = 0; i < hailstormHitData.Count; i++)
			{
				_targets.Add(ToUISpace(hailstormHitData[i].targetPosition));
				_origins.Add(ToUISpace(hailstormHitData[i].targetPosition));

				sequence.Append
					(
						transform.DOLocalMove(_targets[i], hailstormHitData[i].stepDuration)
							.SetEase(Ease.InCubic)
							.SetDelay(i > 0 ? 0.75f : 0)
							.OnComplete(AnimateStop)
							.OnStart(UpdateAnimator)
					);

				float duration = hailstormHitData[i].stepDuration;

				var originToTarget = _origins[i] - _targets[i];
				float lenght = Mathf.Clamp01(originToTarget.magnitude / FULL_BLEND_STEP_LENGTH);

				sequence.Insert
					(
						delay,
						DOTween.To(
							() => effectAnimator.GetFloat(BLEND_PARAMETER_NAME),
							value => { effectAnimator.SetFloat(BLEND_PARAMETER_NAME, value); },
							lenght,
							duration
						).SetEase(Ease.InCubic)
					);

				delay += hailstormHitData[i].stepDuration;

				// Items are given the arrival time of step i, since stepDuration was just added
				// and the 0.75 pause was not yet.
				CreateAffectedItems(boardView, hailstormHitData[i].affectedItems, _targets[i], delay);

				delay += 0.75f;
			}
				
			// The exit point is x 1200 at the current local y, which is still the start position
			// because the sequence has not played yet.
			Vector3 resTargetPosition = ToUISpace(new Vector3(1200, transform.localPosition.y));
            _targets.Add(resTargetPosition);

            Vector3 resOriginTargetDiff = resTargetPosition - _origins[_origins.Count - 1];
            // The exit moves at 800 units per second. For example, a 1600-unit distance takes 2 s.
            float resDuratiuon =  resOriginTargetDiff.magnitude / 800;

            sequence.Append(
                transform.DOLocalMove(resTargetPosition, resDuratiuon)
                    .SetDelay(0.75f)
                    .OnStart(UpdateAnimator)
                );

            float lenderSpeed = (resTargetPosition - hailstormHitData[hailstormHitData.Count - 1].targetPosition).magnitude;
            secondsUntilRemove = GetDuration(options) + lenderSpeed / 800;

			sequence.Play();
		}

		/// <summary>
		/// Runs as each move starts. The larger axis gets ±1 and the other gets ±STOP_VALUE; for
		/// example, dx 200 and dy -50 give horizontal 1 and vertical -0.3. Adding 1 to x makes a
		/// purely vertical step read as +1, not 0.
		/// </summary>
		void UpdateAnimator()
		{
			var result = _targets[_currentIndex] - _origins[_currentIndex];
			var horizontal = result.x + 1;
			var vertical = (_targets[_currentIndex] - _origins[_currentIndex]).y;

			if (Math.Abs(horizontal) > Math.Abs(vertical))
			{
				effectAnimator.SetFloat(HORIZONTAL_PARAMETER_NAME, Math.Sign(horizontal));
				effectAnimator.SetFloat(VERTICAL_PARAMETER_NAME, Math.Sign(vertical) * STOP_VALUE);
			}
			else
			{
				effectAnimator.SetFloat(HORIZONTAL_PARAMETER_NAME, Math.Sign(horizontal) * STOP_VALUE);
				effectAnimator.SetFloat(VERTICAL_PARAMETER_NAME, Math.Sign(vertical));
			}
			_currentIndex++;
		}

		void AnimateStop()
		{
			// Reads index - 1 because UpdateAnimator already advanced _currentIndex when this step
			// started. Both axes drop to ±STOP_VALUE and blend resets to 0.
			var result = _targets[_currentIndex - 1] - _origins[_currentIndex - 1];
			var horizontal = result.x + 1;
			var vertical = (_targets[_currentIndex - 1] - _origins[_currentIndex - 1]).y;

			effectAnimator.SetFloat(HORIZONTAL_PARAMETER_NAME, Math.Sign(horizontal) * STOP_VALUE);
			effectAnimator.SetFloat(VERTICAL_PARAMETER_NAME, Math.Sign(vertical) * STOP_VALUE);

			effectAnimator.SetFloat(BLEND_PARAMETER_NAME, 0);
		}

		void CreateAffectedItems(BoardView boardView, List<AcceptHailstormBoost.HailstormHitData.AffectedItem> dataList, Vector3 targetPosition,float delay)
		{
			// Cleared on each call, so the list holds only the latest step's items.
			_affectedItems.Clear();

			foreach (AcceptHailstormBoost.HailstormHitData.AffectedItem data in dataList)
			{
				var affectedItemGameObject = Instantiate(affectedItemPrefab);
				affectedItemGameObject.transform.SetParent(boardView.transform);
                affectedItemGameObject.transform.localPosition = ToUISpace(new Vector3(data.position.x, data.position.y));
				// Scale is reset after reparenting under the board view, and the position comes
				// from the item's board position converted to UI space.
				affectedItemGameObject.transform.localScale = Vector3.one;

				var affectedItem = affectedItemGameObject.GetComponent<HailstormAffectedItem>();
				affectedItem.Init(data, delay, targetPosition);

				_affectedItems.Add(affectedItem);
			}
		}

		/// <summary>
		/// Adds 0.2 to stepDuration + 0.75 for each step and leaves out the exit move. For example,
		/// two 0.5 s steps give 2.7 s.
		/// </summary>
		public override float GetDuration(IDictionary<string, object> options)
		{
			var hailstormHitData = (List<AcceptHailstormBoost.HailstormHitData>) options["hailstormHitData"];
			float duration = 0.2f;

			foreach (AcceptHailstormBoost.HailstormHitData item in hailstormHitData)
			{
				duration += item.stepDuration;
				duration += 0.75f;
			}
				
			return duration;
		}

		void OnDestroy()
		{
			affectedItemPrefab = null;
		}
	}
}
