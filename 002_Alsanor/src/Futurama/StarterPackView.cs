/*
 * A passive starter pack popup view. Write-only properties set labels and toggle the old price
 * badge, ShowErrorMessage switches between the standard and error panels, and button callbacks
 * raise events for the mediator to handle.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class StarterPackView : WireableView, IStarterPackView
	{
		public TextMeshProUGUI title;
		public TextMeshProUGUI caption;
		public TextMeshProUGUI button;
		public TextMeshProUGUI timer;
		public TextMeshProUGUI errorMessage;
		public TextMeshProUGUI retry;

		public TextMeshProUGUI discountLabel;
		public TextMeshProUGUI discountAmountLabel;
		public GameObject oldPriceBadge;
		public TextMeshProUGUI oldPriceLabel;

		public BundleRewardsView bundleRewardsView;

		public GameObject standardPanel;
		public GameObject errorPanel;
		
		/// <summary>
		/// Each event starts with an empty handler so the callbacks can invoke it when nothing is
		/// subscribed.
		/// </summary>
		public event System.Action onPurchase = () => {};
		public event System.Action onQuit = () => {};
		public event System.Action onRetry = () => {};

		public string titleText
		{
			set{ title.text = value; }
		}

		public string captionText
		{
			set{ caption.text = value; }
		}

		public string buttonText
		{
			set{ button.text = value; }
		}

		public string timerText
		{
			set{ timer.text = value; }
		}

		public string errorMessageText
		{
			set{ errorMessage.text = value; }
		}

		public string retryText
		{
			set{ retry.text = value; }
		}

		public string discountText
		{
			set{ discountLabel.text = value; }
		}

		public string discountAmountText
		{
			set{ discountAmountLabel.text = value; }
		}

		public string oldPriceText
		{
			set{ oldPriceLabel.text = value; }
		}

		public bool showOldPrice
		{
			set{ oldPriceBadge.SetActive(value); }
		}

		public void InitContent(List<ShopBundle.Reward> items)
		{
			bundleRewardsView.Setup(items);
		}

		/// <summary>
		/// Exactly one panel is active: true shows the error panel, false the standard panel.
		/// </summary>
		public void ShowErrorMessage(bool showErrorMessage)
		{
			errorPanel.SetActive(showErrorMessage);
			standardPanel.SetActive(!showErrorMessage);
		}

		/// <summary>
		/// Button callbacks; each only raises its event and leaves input checks to the subscriber.
		/// </summary>
		public void OnPurchase()
		{
			onPurchase();
		}

		public void OnQuit()
		{
			onQuit();
		}

		public void OnRetry()
		{
			onRetry();
		}
	}
}
