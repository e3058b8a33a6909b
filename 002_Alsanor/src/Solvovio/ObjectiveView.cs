/*
 * Shows one level objective: a row of icons, the amount still missing, and check-mark and failed
 * markers. Icons are loaded as prefab instances through a PrefabService found at Awake, then laid
 * out centred in a container. Value changes can be applied instantly or with a short scale "bump"
 * of the icon container. In the animated case, the label changes only when the bump finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
	public class ObjectiveView : MonoBehaviour {

		private const string OBJECTIVES_SUBFOLDER = "level_objectives/";

		public TMPro.TextMeshProUGUI amountLabel;
		public Image checkMarkSprite;
		public Image objectiveFailedSprite;
		public float iconSpacing = 50f;
		public GameObject objectiveIconContainer;

		public IList<string> spriteNames { get; private set; }
		public float currentDelay { get; set; }
		public bool hideAmountLabel { get; set; }

		private PrefabService _prefabService;
		private DG.Tweening.Sequence _objectiveBumpTweeningSequence;
		private int _target;
		private int _collected;

		/// <summary>
		/// Looks up the object tagged "Services" once, so CreateIcons can only work after Awake has
		/// run.
		/// </summary>
		private void Awake() {

			_prefabService = GameObject.FindGameObjectWithTag("Services").GetComponent<PrefabService>();
		}

		/// <summary>
		/// Accepts only values that do not go down. For example, with target 10 and collected 4
		/// stored, a call with (10, 3) returns false and changes nothing, while (10, 5) animates
		/// and returns true.
		/// </summary>
		public bool UpdateValueAnimated(int target, int collected) {
			
			var success = false;
			if (target >= _target && collected >= _collected) {
				
				SetValue(target, collected, true);
				success = true;
			}
			return success;
		}

		public void SetValue(int target, int collected, bool animate) {
			
			if (!animate) {
				_target = target;
				_collected = collected;
				UpdateScoreText ();
			} else {
				// A bump that is still running is killed, so its completion callback never runs.
				// The label is therefore updated here with the previous values before the new ones
				// are stored, and the new values appear when the new bump completes.
				if (_objectiveBumpTweeningSequence != null) {
					_objectiveBumpTweeningSequence.Kill ();
					UpdateScoreText ();
				}
				_target = target;
				_collected = collected;
				RunSequence ();
			}
		}

		public bool IsCheckmarkVisible() {
			
			return checkMarkSprite.IsActive ();
		}

		public void SetCheckmarkVisible(bool visible) {
			
			SetVisible (checkMarkSprite, visible);
		}

		public void SetObjectiveFailedVisible(bool visible) {

			SetVisible (objectiveFailedSprite, visible);
		}

		private void SetVisible(Image image, bool visible) {

			if (image.gameObject != null) {
				image.gameObject.SetActive (visible);
			}
		}

		/// <summary>
		/// New icons are added under the container, and then every child of the container is laid
		/// out, including icons from earlier calls.
		/// </summary>
		public void CreateIcons (IList<string> spriteNames)
		{
			foreach (var name in spriteNames) {
				CreateIconImage (name);
			}

			LayoutIcons ();

			this.spriteNames = spriteNames;
		}

		/// <summary>
		/// Checks only that each of this objective's icons appears in the given list, so extra
		/// entries in the list still count as a match. CreateIcons must have set spriteNames first.
		/// </summary>
		public bool DoesMatchItems(IList<string> icons)
		{
			foreach (var name in spriteNames)
			{
				if(!icons.Contains(name))
					return false;
			}
			return true;
		}

		public bool ContainsItem(string item)
		{
			return spriteNames.Contains(item);
		}

		private void CreateIconImage (string name)
		{
			var icon = _prefabService.CreateInstance(string.Format ("Prefabs/UI/Objectives/Icons/{0}", name));

			if (icon != null) {
				icon.transform.SetParent (objectiveIconContainer.transform, false);
			}
		}

		private void LayoutIcons()
		{
			for (var i = 0; i < objectiveIconContainer.transform.childCount; i++)
			{
				var loadedObjectiveIcon = objectiveIconContainer.transform.GetChild(i).GetComponent<Image>();
				// Centres the row on the container. For example, with 3 children and spacing 50,
				// offsets are 50 × (0 − 1) = −50, 0 and 50.
				loadedObjectiveIcon.rectTransform.anchoredPosition = new Vector2(iconSpacing * (i - (objectiveIconContainer.transform.childCount - 1) / 2.0f), 0);
			}
		}

		private void UpdateScoreText() {

			// The label shows the remaining amount. It is blank when the objective is met or
			// exceeded, or when hideAmountLabel is set.
			var diff = _target - _collected;
			if (diff > 0 && !hideAmountLabel) {
				amountLabel.text = diff.ToString();
			}
			else {
				amountLabel.text = string.Empty;
			}
		}
			
		private void RunSequence() {
			// Scales the container up to 1.4 over 0.07 s, then back to 1 over 0.1 s. The true flag
			// makes both tweens ignore Unity's time scale, so the bump also plays while the game
			// is paused.
			_objectiveBumpTweeningSequence = DOTween.Sequence ();
			_objectiveBumpTweeningSequence.
				Append (objectiveIconContainer.transform.DOScale(new Vector3 (1.4f, 1.4f, 1.4f), 0.07f).SetEase (Ease.InQuad).SetUpdate(UpdateType.Normal, true)).
				Append (objectiveIconContainer.transform.DOScale(new Vector3 (1f, 1f, 1f), 0.1f).SetEase (Ease.OutQuad).SetUpdate(UpdateType.Normal, true)).
				AppendCallback (OnSequenceComplete);
			_objectiveBumpTweeningSequence.Play ();
		}

		private void OnSequenceComplete() {

			UpdateScoreText ();
			_objectiveBumpTweeningSequence = null;
		}
	}
}
