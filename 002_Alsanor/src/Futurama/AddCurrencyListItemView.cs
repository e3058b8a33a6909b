/*
 * A table-view cell in the currency shop list that shows one of four panels: standard, starter
 * pack, offer or daily bucks. Each Init method turns on its own panel, turns off the other three
 * and fills in that panel's labels or item views. Whoever owns the cell sets id and calls
 * SetSpriteForId. The buy button then reports that same id through onItemSelected.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Alsanor.Futurama;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

namespace Alsanor.Futurama
{
	public class AddCurrencyListItemView : TableViewCell 
	{
		public TextMeshProUGUI amountLabel;
		public TextMeshProUGUI priceLabel;
		public GameObject[] amountSprites;

		public TextMeshProUGUI popularChoiceLabel;
		public TextMeshProUGUI extraAmountLabel;

		public TextMeshProUGUI captionLabel;
		public TextMeshProUGUI captionOfferLabel;
		
		public GameObject startPackPanel;
		public GameObject standardPanel;
		public GameObject offerPanel;
		public GameObject dailyBucksPanel;

		public TextMeshProUGUI starterPackPrice;
		public TextMeshProUGUI offerPrice;

		public OfferItemsView starterPackItemsView;
		public OfferItemsView offerItemsView;

		public TextMeshProUGUI dailyBucksTitleLabel;
		public TextMeshProUGUI dailyBucksUpToLabel;
		public TextMeshProUGUI dailyBucksDescriptionLabel;
		public TextMeshProUGUI dailyBucksPriceLabel;
		public TextMeshProUGUI dailyBucksTimeLeftLabel;
		public TextMeshProUGUI dailyBucksRunningLabel;
		public GameObject dailyBucksSubscriptionActivePanel;
		public GameObject offerBanner;

		/// <summary>
		/// Can be set from outside but only read inside the class, where OnBuyButtonClicked passes
		/// it to onItemSelected.
		/// </summary>
		public int id
		{
			private get;
			set;
		}

		/// <summary>
		/// Defaults to an empty lambda, so a cell with no assigned handler does nothing on click
		/// instead of failing.
		/// </summary>
		public Action<int> onItemSelected = (a) => {};

		public void InitStandardPanel()
		{
			startPackPanel.SetActive(false);
			standardPanel.SetActive(true);
			offerPanel.SetActive(false);
			dailyBucksPanel.SetActive(false);
		    
			
		}

		public void InitStarterPack(List<OfferPackageData.Item> content, string caption)
		{
			startPackPanel.SetActive(true);
			standardPanel.SetActive(false);
			offerPanel.SetActive(false);
			dailyBucksPanel.SetActive(false);

			starterPackItemsView.InitContent(content);
			captionLabel.text = caption;
		}

		public void InitOffer(List<OfferPackageData.Item> content, string caption)
		{
			startPackPanel.SetActive(false);
			standardPanel.SetActive(false);
			offerPanel.SetActive(true);
			dailyBucksPanel.SetActive(false);

			offerItemsView.InitContent(content);
			captionOfferLabel.text = caption;
		}

		public void InitDailyBucks(AddCurrencyMediator.DailyBucksPackData data)
		{
			startPackPanel.SetActive(false);
			standardPanel.SetActive(false);
			offerPanel.SetActive(false);
			dailyBucksPanel.SetActive(true);

			// An active subscription shows the active panel and hides the offer banner. An
			// inactive one does the reverse, so exactly one of the two is visible.
			dailyBucksSubscriptionActivePanel.SetActive(data.subscriptionActive);
			offerBanner.SetActive(!data.subscriptionActive);

			dailyBucksTitleLabel.text = data.titleText;
			dailyBucksUpToLabel.text = data.upToText;
			dailyBucksPriceLabel.text = data.price;
			dailyBucksDescriptionLabel.text = data.description;
			dailyBucksRunningLabel.text = data.descriptionRunning;

			dailyBucksTimeLeftLabel.text = data.timeLeftText;
		}

		/// <summary>
		/// Turns on only the sprite whose index equals id. With four sprites and id 2, only index 2
		/// is active. A negative or too-large id hides them all.
		/// </summary>
		public void SetSpriteForId(int id)
		{
			for (int i = 0; i < amountSprites.Length; i++)
			{
				amountSprites[i].SetActive(i==id);
			}
		}

		public void OnBuyButtonClicked()
		{
			// The field is public and could be set to null, so it is checked before invoking.
			if(onItemSelected != null)
				onItemSelected(id);
		}

	}
}
