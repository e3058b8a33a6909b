/*
 * Unity view for the offer popup. Write-only string and bool properties push text into TextMeshPro
 * labels and toggle panels. The public OnPurchase, OnQuit and OnRetry methods raise the matching
 * events that a mediator subscribes to. Beyond the scene references and the event delegates, it
 * holds no state.
 */
namespace Alsanor.Futurama
{
	using System;
    using UnityEngine;
	/// <summary>
	/// Offer View.
	/// </summary>
	public class OfferView : WireableView, IOfferView
	{
		public TMPro.TextMeshProUGUI title;
		public TMPro.TextMeshProUGUI caption;
		public TMPro.TextMeshProUGUI button;
		public TMPro.TextMeshProUGUI timer;

		public TMPro.TextMeshProUGUI errorMessage;
		public TMPro.TextMeshProUGUI retry;

		public TMPro.TextMeshProUGUI discountLabel;
		public TMPro.TextMeshProUGUI discountAmountLabel;
		public TMPro.TextMeshProUGUI oldPriceLabel;

		public BundleRewardsView bundleRewardsView;
		public OfferPanelView offerPanelView;
		
		public GameObject standardPanel;
		public GameObject errorPanel;
		public GameObject discountPanel;
		public GameObject oldPricePanel;
		public GameObject retryButton;
		public GameObject loadingSpinner;

		/// <summary>
		/// Each backing delegate starts as a no-op, so raising an event with no subscribers does
		/// not throw. Removing every subscriber never leaves the delegate null.
		/// </summary>
		private Action _onPurchase = () => {};
		public event Action onPurchase
		{
			add { _onPurchase += value; }
			remove { _onPurchase -= value; }
		}
		
		private Action _onQuit = () => {};
		public event Action onQuit
		{
			add { _onQuit += value; }
			remove { _onQuit -= value; }
		}

		private Action _onRetry = () => {};
		public event Action onRetry
		{
			add { _onRetry += value; }
			remove { _onRetry -= value; }
		}

		/// <summary>
		/// These properties have setters only: the mediator writes the values and never reads them
		/// back.
		/// </summary>
		public string titleText { set {title.text = value;}}
		public string captionText { set {caption.text = value;}}
		public string buttonText { set {button.text = value;}}
		public string timerText { set {timer.text = value;}}
		public string errorMessageText { set {errorMessage.text = value;}}
		public string retryText { set {retry.text = value;}}
		public string discountText { set {discountLabel.text = value;}}
		public string discountAmountText { set {discountAmountLabel.text = value;}}
		public string oldPriceText { set {oldPriceLabel.text = value;}}
		public bool showOldPrice { set {oldPricePanel.SetActive(value);}}
		public bool showDiscountBadge { set {discountPanel.SetActive(value);}}

		/// <summary>
		/// Rewards come from the bundle, and the offer id is handed to the panel as its type.
		/// </summary>
		public void InitContent(ShopBundle bundle, string offerId)
		{
			bundleRewardsView.Setup(bundle.rewards);
			offerPanelView.type = offerId;
		}
		
		public void ShowErrorMessage(bool showErrorMessage)
		{
			// The error and standard panels are mutually exclusive, so exactly one is active after
			// this call.
			errorPanel.SetActive(showErrorMessage);
			standardPanel.SetActive(!showErrorMessage);
		}

		public void ShowRetryButton(bool showRetryButton)
		{
			// The retry button and loading spinner swap in the same way: false hides retry and
			// shows the spinner while product info loads.
			retryButton.SetActive(showRetryButton);
			loadingSpinner.SetActive(!showRetryButton);
		}

		public void OnPurchase()
		{
			// Raises onPurchase; with no subscribers, only the initial no-op runs.
			_onPurchase();
		}
		
		public void OnQuit()
		{
			_onQuit();
		}

		public void OnRetry()
		{
			_onRetry();
		}
	}

}
