/*
 * Unity view for the extra moves screen. The mediator writes texts through setter-only properties
 * and calls Init to rebuild the objective and boost icons. Tutorial and offer elements are toggled
 * by the mediator. Button handlers forward UI clicks to events the mediator subscribes to in
 * WireUp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class ExtraMovesView : WireableView, IExtraMovesView
    {
		public GameObject boostsContainer;
		public GameObject boostViewPrefab;
		public GameObject descriptionContainer;
		public GameObject eventDescriptionContainer;

		public GameObject tutorialContainer;
		public GameObject tutorialFinger;

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI missingLabel;
		public TextMeshProUGUI buyMovesButtonLabel;
		public TextMeshProUGUI buyMovesButtonPriceLabel;
		public TextMeshProUGUI continueButtonLabel;
		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI descriptionLabelEvent;
		public TextMeshProUGUI tutorialFreeLabel;

        public ObjectiveCollectionView objectiveIconContainer;

		public OfferPanelView offerPanel;
        public GameObject offerButton;

        public event Action onBuyMoves;
        public event Action onContinue;
        public event Action onShowOffer;

        /// <summary>
        /// The same text goes to both labels, because Init shows only one of the two description
        /// containers depending on the event.
        /// </summary>
        public string descriptionText { set { descriptionLabel.text = value; descriptionLabelEvent.text = value; } }

        public string buttonBuyMovesText { set { buyMovesButtonLabel.text = value; } }
		public string buttonBuyMovesPriceText { set { buyMovesButtonPriceLabel.text = value; } }
        public string buttonContinueText { set { continueButtonLabel.text = value; } }
        public string tutorialFreeText { set { tutorialFreeLabel.text = value; } }
		
		/// <summary>
		/// Shows or hides the starter pack button itself.
		/// </summary>
		public bool offerAviable	{ set { offerButton.gameObject.SetActive(value); } }
		public string offerType		{ set { offerPanel.type = value; } }

		public void Init(string titleText, string missingText, string captionText, IList<ObjectiveProgress> progress, IList<BoostType> boostTypes, bool eventActive)
		{
            // Objective views are updated without animation and may show a failed icon.
            objectiveIconContainer.showObjectiveFailedIcon = true;
            objectiveIconContainer.UpdateProgressViews(progress, false);
            
			titleLabel.text = titleText;
			missingLabel.text = missingText;
			
			// Exactly one of the two description containers is active, chosen by whether the
			// double moves event runs.
			descriptionContainer.SetActive(!eventActive);
			eventDescriptionContainer.SetActive(eventActive);
			
			PlaceIcons(boostTypes, captionText);
		}
		
		public void ShowTutorial(bool showFinger)
		{
			tutorialContainer.SetActive(true);
			tutorialFinger.SetActive(showFinger);
		}
		
		public void HideTutorial()
		{
			tutorialContainer.SetActive(false);
			tutorialFinger.SetActive(false);
		}
		
        private void PlaceIcons(IList<BoostType> boostTypes, string captionText)
        {
            // Unity's Destroy takes effect at the end of the frame. Children keep their indices
            // during the loop, so every old icon is removed before the new ones are added.
            var childCount = boostsContainer.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Destroy(boostsContainer.transform.GetChild(i).gameObject);
            }
            
            foreach (var boostType in boostTypes)
			{
                var boosticon = Instantiate(boostViewPrefab);
                // Passing false keeps the prefab's local transform values relative to the
                // container.
                boosticon.transform.SetParent(boostsContainer.transform, false);
                boosticon.transform.localPosition = Vector3.zero;
                var view = boosticon.GetComponent<ExtraMovesBoostView>();
				view.Init(boostType, captionText);
			}
        }

        /// <summary>
        /// These events have no default handler, so they need the mediator's handlers attached
        /// before any button is pressed.
        /// </summary>
        public void OnBuyMoves() { onBuyMoves(); }
        public void OnContinue() { onContinue(); }
        public void OnShowOffer() { onShowOffer(); }

		private void OnDestroy () 
		{
			// Drops the prefab reference when the view is destroyed.
			boostViewPrefab = null;
		}
	}
}
