/*
 * Drives the offer popup. It fills the view from the current offer and bundle, and from prices and
 * product details held by the payment service. It turns the view's purchase, quit and retry events
 * into payment calls, screen events and tracking. WireUp subscribes to the view and to payment
 * status changes and then renders once, and TearDown removes the same handlers. Every payment
 * status change re-renders the screen, so a retry's product-info request shows up on screen
 * through that path. A purchase hands a completion callback to the shared shop UI state before it
 * starts buying.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Substance.Collections.Immutable;
    using PXML;

    public class OfferMediator : ManagedMediator<IOfferView>
    {
		[Inject]
		public IOffers offers {get; set;}

		[Inject]
		public IPricing pricing {get; set;}

		[Inject]
		public IPaymentService paymentService {get; set;}

		[Inject]
		public TrackPaymentFunnelSignal trackPaymentFunnel {get; set;}

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public PaymentServiceStatusChangedSignal paymentServiceStatusChanged { get; set; }

		[Inject]
		public UpdateOffersSignal updateOffers { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set;}

		[Inject]
		public IShop shop { get; set; }


		protected override void WireUp ()
		{
			view.onPurchase += OnPurchase;
			view.onQuit += OnQuit;
			view.onRetry += OnRetry;

			paymentServiceStatusChanged.AddListener(OnPaymentServiceStatusChange);
			// Initial render; after this, renders are triggered by payment status changes.
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onPurchase -= OnPurchase;
			view.onQuit -= OnQuit;
			view.onRetry -= OnRetry;

			paymentServiceStatusChanged.RemoveListener(OnPaymentServiceStatusChange);
		}

        protected override void OnShow()
        {
            base.OnShow();

			// The open event is tracked only when an offer exists, because the event carries the
			// offer id.
			if(offers.offerAvailable) trackingService.TrackEvent("Offer", new Dictionary<string, object> {{"st1", "Open"}, {"st2", offers.currentOffer.id}, {"st3", "Map"}});                        
        }

		public override void RefreshView ()
		{
			if (!offers.offerAvailable)
			{
				//this should never happen! but still... is there is an offer shown! print error and log and do nothing!
				Log.Error("SHOWING OFFER SCREEN WITHOUT OFFER AVIALABLE! THIS SHOULD NEVER HAPPEN!", string.Empty);
				return;
			}

			// Title and caption keys are built from the offer id, so an id of "spring" gives
			// "ui_offer_spring_title".
			view.titleText = localizationService.GetText(string.Format("ui_offer_{0}_title", offers.currentOffer.id));

			view.captionText = localizationService.GetText(string.Format("ui_offer_{0}_description", offers.currentOffer.id));
			view.buttonText = paymentService.GetPrice(offers.currentBundle.productId);
			view.retryText = localizationService.GetText("button_shop_retry");

			UpdateTimer();

			var showErrorMessage = false;

			// There are three outcomes. If product details are loaded, the bundle content and
			// discount state are shown. If details are missing while payments are enabled, the
			// shop caption appears as the error text. If payments are disabled, the disabled
			// message appears.
			if(paymentService.hasProductDetails)
			{
				view.InitContent(offers.currentBundle, offers.currentOffer.id);

				if (offers.currentBundle.discount > 0)
				{
					view.showDiscountBadge = true;
					view.discountText = localizationService.GetText("ui_offer_discount_sticker");
					view.discountAmountText = string.Format("{0}%", offers.currentBundle.discount);

					// The payment service derives the pre-discount price from the product and
					// discount. An empty result hides the old-price panel rather than showing a
					// blank label.
					var originalPrice = paymentService.GetOriginalPrice(offers.currentBundle.productId, offers.currentBundle.discount);

					if (!string.IsNullOrEmpty(originalPrice))
					{
						view.oldPriceText = originalPrice;
						view.showOldPrice = true;
					}
					else 
					{
						view.showOldPrice = false;
					}
				} 
				else 
				{
					view.showDiscountBadge = false;
					view.showOldPrice = false;
				}
			} 
			else if(!paymentService.paymentsDisabled)
			{
				view.errorMessageText = localizationService.GetText("ui_shop_caption");
				
				showErrorMessage = true;
			}
			else
			{
				view.errorMessageText = localizationService.GetText("ui_shop_payment_disabled");
				
				showErrorMessage = true;
			}

			view.ShowErrorMessage(showErrorMessage);

			// The retry button is shown on every render, which also hides the loading spinner that
			// OnRetry turned on.
			view.ShowRetryButton(true);

			audioService.Play(AudioId.PopupAppearing, CharacterId.Default, -1, 0.2f, 0f);
		}

		private void UpdateTimer()
		{
			var time = Alsanor.ThreadSafe.Time.UtcNow();
			// The cast truncates toward zero. 2.9 days left gives 2 (plural text) and 1.5 gives 1
			// (singular text). Anything under a day falls to the less-than-one text, including an
			// offer already past its end (-1.5 gives -1).
			var daysLeft = (int)(offers.currentOffer.end - time).TotalDays;
			string stringDays;

			if (daysLeft >= 2)
			{
                stringDays = localizationService.GetText("ui_offer_timer_plural", daysLeft);
			}
			else if (daysLeft == 1)
			{
                stringDays = localizationService.GetText("ui_offer_timer_singular", daysLeft);
			}
			else 
			{
				stringDays = localizationService.GetText("ui_offer_timer_lessthanone");
			}

			view.timerText = stringDays;
		}

		private void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
		{
			RefreshView();
		}

		private void OnPurchase ()
		{
			IfAcceptingInput(() => 
			{
				//capture dispatchers
				var dispatcher = managedViewEvent;
				// These are locals, so the callback uses the signal instances held at click time,
				// not whatever the properties hold when it runs.
				var updateSignal = updateOffers;

				// The callback ignores success. After any finish, including the false passed by
				// the purchase-failed screen's close, offers are updated and the world map is
				// shown.
				uiState.shop.onPurchaseFinished = (success) =>
				{
					updateSignal.Dispatch();

					dispatcher.Dispatch("!ShowWorldMap");
				};

				TrackPaymentFunnel("product_clicked", offers.currentBundle.productId);

				managedViewEvent.Dispatch("!PaymentStarted");

				// The completion callback is assigned before Buy, so it is already in place
				// whenever the payment service finishes.
				paymentService.Buy(offers.currentBundle);

				trackingService.TrackEvent("Offer", new Dictionary<string, object> {{"st1", "Buy"}, {"st2", offers.currentOffer.id}, {"st3", offers.currentBundle.id}});
			});
		}

		private void TrackPaymentFunnel(string step, string productSelected = null)
		{
			trackPaymentFunnel.Dispatch(new TrackingCall.PaymentFunnelData()
			{
				step = step,
				stepData = productSelected
			});
		}

		private void OnQuit()
		{
			IfAcceptingInput(() =>
			{
				managedViewEvent.Dispatch("!Close");

				// When no offer is available, the tracked id is the placeholder "__none__".
				trackingService.TrackEvent("Offer", new Dictionary<string, object> {{"st1", "Close"}, {"st2", offers.offerAvailable ? offers.currentOffer.id : "__none__"}});
			});
		}

		private void OnRetry()
		{
			IfAcceptingInput(() =>
			{
				// Hiding the retry button shows the spinner while product info for every shop
				// bundle is requested. The next payment status change calls RefreshView, which
				// shows the button again.
				view.ShowRetryButton(false);

				var bundles = new List<ShopBundle>(shop.shopBundles.Values);
				
				paymentService.RequestProductInfo(bundles);
			});
		}
    }
}
