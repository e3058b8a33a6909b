/*
 * Shows a row of boost buttons and a tutorial overlay. Init fills each button from a dictionary
 * keyed by that button's boostType and forwards its presses through onButtonPressed. Refresh later
 * updates the same buttons without subscribing again. InitTutorialStep lines the bubble tip and
 * finger up with one button and raises that button between the overlay and the text, and
 * ResetTutorial hides them.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class PregameBoostView : MediatableView, IPregameBoostView
	{
		public PregameBoostButton[] boostButtons;

		public GameObject tutorialOverlay;
		public GameObject textContainer;
		public GameObject bubbleTip;
		public GameObject tutorialFinger;

		public TMPro.TextMeshProUGUI selectBoostLabel;

		public TMPro.TextMeshProUGUI tutorialText;

		public GameObject fishyMealEventSticker;

		/// <summary>
		/// Starts with an empty handler, so raising it with no subscribers never meets a null
		/// delegate.
		/// </summary>
		public event Action<BoostType, Vector2> onButtonPressed = delegate(BoostType buttonType, Vector2 position)
		{
		};

		public event Action onShowBoostInfo = delegate {
		};

		public string selectBoostText {
			set {
				selectBoostLabel.text = value;
			}
		}

		public void Init(IDictionary<BoostType, PregameBoostButton.Data> buttonData, string freeText)
		{
			ResetTutorial();

			for (int i = 0; i < boostButtons.Length; i++) {
				PregameBoostButton button = boostButtons[i];
				BoostType boostType = boostButtons[i].boostType;

				button.freeText = freeText;
				// The indexer throws if buttonData has no entry for a button's boostType, so the
				// dictionary must cover every button.
				button.Refresh(buttonData[boostType]);
				button.onButtonPressed += OnButtonPressed;
			}
		}

		public void Refresh(IDictionary<BoostType, PregameBoostButton.Data> buttonData)
		{
			for (int i = 0; i < boostButtons.Length; i++) {
				PregameBoostButton button = boostButtons[i];
				BoostType boostType = boostButtons[i].boostType;

				button.Refresh(buttonData[boostType]);
			}
		}

		public void InitTutorialStep(string text, BoostType boostType)
		{
			tutorialOverlay.SetActive(true);
			textContainer.SetActive(true);

			tutorialText.text = text;

			var targetX = 0f;
			// If no button matches, the first button is raised while the tip and finger move to x
			// = 0. An empty array throws here.
			var targetButton = boostButtons[0];
			for (int i = 0; i < boostButtons.Length; i++) {
				if (boostButtons[i].boostType == boostType) {
					targetButton = boostButtons[i];
					targetX = boostButtons[i].transform.position.x;
					break;
				}
			}

			var bubbleTipPosition = bubbleTip.transform.position;
			bubbleTipPosition.x = targetX;
			bubbleTip.transform.position = bubbleTipPosition;

			var fingerPosition = tutorialFinger.transform.position;
			fingerPosition.x = targetX;
			tutorialFinger.transform.position = fingerPosition;

			// Each call moves the object to the end of its parent's children, which is drawn last
			// and so on top. The button then shows above the overlay, and the text above both.
			tutorialOverlay                 .transform.SetAsLastSibling();
			targetButton                    .transform.SetAsLastSibling();
			textContainer                   .transform.SetAsLastSibling();
		}

		public void ResetTutorial()
		{
			tutorialOverlay.SetActive(false);
			textContainer.SetActive(false);
		}

		private void OnButtonPressed(BoostType buttonType, Vector2 position) {
			onButtonPressed(buttonType, position);
		}

		public void OnShowBoostInfo() {
			onShowBoostInfo ();
		}

		public void SetEvent(EventTypeId eventType) {
			this.fishyMealEventSticker.SetActive (eventType == EventTypeId.DoubleMeal);
		}
	}
}
