/*
 * Contract for the offer popup: texts and badge flags are set from outside, content is filled from
 * a ShopBundle and offer id, error and retry controls are toggled separately, and purchase, quit
 * and retry are raised as events.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IOfferView : IWireableView
	{
		event System.Action onPurchase;
		event System.Action onQuit;
		event System.Action onRetry;

		string titleText{ set; }
		string captionText{ set; }
		string buttonText{ set; }
		string timerText{ set; }
		string discountAmountText{ set; }
		string discountText{ set; }
		string errorMessageText{ set; }
		string retryText { set; }
		string oldPriceText { set; }
		bool showOldPrice { set; }
		bool showDiscountBadge { set; }

		void InitContent(ShopBundle bundle, string offerId);
		void ShowErrorMessage(bool showErrorMessage);
		void ShowRetryButton (bool showRetryButton);
	}
}
