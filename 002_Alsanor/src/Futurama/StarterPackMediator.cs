/*
 * A mediator that fills the starter pack popup with localized text, store prices and bundle
 * rewards, and turns its purchase, quit and retry events into payment and tracking calls. WireUp
 * subscribes to the view and to payment status changes, then calls RefreshView; TearDown removes
 * the same handlers. When product details are not loaded yet, RefreshView shows the error panel
 * and requests product info. OnPaymentServiceStatusChange later fills in price and rewards, or
 * keeps the error panel on failure. The bundle is looked up in shop.shopBundles by
 * pricing.starterPack.bundleId.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Alsanor.UnityFramework;

namespace Alsanor.Futurama
{
	public class StarterPackMediator : ManagedMediator<IStarterPackView>
	{
		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public IPaymentService paymentService { get; set; }

		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public TrackPaymentFunnelSignal trackPaymentFunnel { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public PaymentServiceStatusChangedSignal paymentServiceStatusChanged { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IShop shop { get; set; }

		/// <summary>
		/// Handlers are attached before RefreshView so that status changes caused by its product
		/// info request reach OnPaymentServiceStatusChange.
		/// </summary>
		protected override void WireUp()
		{
			view.onPurchase += OnPurchase;
			view.onQuit += OnQuit;
			view.onRetry += OnRetry;

			paymentServiceStatusChanged.AddListener(OnPaymentServiceStatusChange);
			
			RefreshView();
		}
		
		/// <summary>
		/// Removes exactly what WireUp added, so the signal listener does not outlive the view.
		/// </summary>
		protected override void TearDown()
		{
			view.onPurchase -= OnPurchase;
			view.onQuit -= OnQuit;
			view.onRetry -= OnRetry;

			paymentServiceStatusChanged.RemoveListener(OnPaymentServiceStatusChange);
		}

		/// <summary>
		/// Tracks an Offer/Open event tagged with the origin stored for the starter pack in
		/// uiState.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow ();

			trackingService.TrackEvent ("Offer", new Dictionary<string, object> {
				{"st1", "Open"},
				{"st2", "StarterPack1"},
				{"st3", uiState.starterPack.trackingOrigin.ToString()}
			});
		}

		/// <summary>
		/// After the labels, timer and price, one of three cases applies. If details are loaded, it
		/// fills old price, discount and rewards and shows the standard panel. If payments are
		/// enabled without details, it requests info for every shop bundle and shows the error
		/// panel. If payments are disabled, it swaps in the disabled message. fetchDetails goes to
		/// ShowErrorMessage.
		/// </summary>
		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_starterpack_title");
			view.captionText = localizationService.GetText("ui_starterpack_description");
			// Called before hasProductDetails is checked; OnPaymentServiceStatusChange sets it
			// again when new data arrives.
			view.buttonText = paymentService.GetPrice(shop.shopBundles[pricing.starterPack.bundleId].productId);
			view.retryText = localizationService.GetText("button_shop_retry");
			view.errorMessageText = localizationService.GetText("ui_shop_caption");
			view.discountText = localizationService.GetText("ui_offer_discount_sticker");

			UpdateTimer();

			bool fetchDetails = false;

			if(paymentService.hasProductDetails)
			{
				ShopBundle bundle = shop.shopBundles[pricing.starterPack.bundleId];

				string oldPrice = paymentService.GetOriginalPrice(bundle.productId, bundle.discount);

				if (!string.IsNullOrEmpty(oldPrice))
				{
					view.oldPriceText = oldPrice;
					view.showOldPrice = true;
				}
				else
				{
					view.showOldPrice = false;
				}

				// bundle.discount fills the first placeholder of the localized template.
				view.discountAmountText = string.Format(localizationService.GetText("ui_starterpack_discount_amount"), bundle.discount);
				
				view.InitContent(bundle.rewards);
			}
			else if(!paymentService.paymentsDisabled)
			{
				paymentService.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
				fetchDetails = true;
			}
			else
			{
				view.errorMessageText = localizationService.GetText("ui_shop_payment_disabled");
				fetchDetails = true;
			}

			view.ShowErrorMessage(fetchDetails);

			audioService.Play(AudioId.PopupAppearing, CharacterId.Default, -1, 0.2f, 0f);
		}
		
		/// <summary>
		/// Remaining seconds = unlock time + timerHours * 3600 - now, then whole days by integer
		/// division. With timerHours = 72, unlocked 100000 s ago: 259200 - 100000 = 159200 s, which
		/// is 1 day, giving the singular text. Expired timers give 0 or fewer days and fall to the
		/// less-than-one text.
		/// </summary>
		private void UpdateTimer()
		{
			string text;

			int startTime = user.starterPackUnlockTime;				
			int pauseOffset = pricing.starterPack.timerHours * 3600; // time in seconds
			int currentTime = Alsanor.ThreadSafe.Time.EpochTime();

			int remainingTime = startTime + pauseOffset - currentTime; 

			int remainingDays = remainingTime / 86400;

			if (remainingDays >= 2) {
				text = localizationService.GetText("ui_starterpack_timer_plural", remainingDays);			
			} 
			else if (remainingDays == 1) {
				text = localizationService.GetText("ui_starterpack_timer_singular", remainingDays);
			} else {
				text = localizationService.GetText("ui_starterpack_timer_lessthanone");
			}
			
			view.timerText = text;
		}

		/// <summary>
		/// NewDataAvailable repeats the details branch of RefreshView and switches to the standard
		/// panel; FailedToRetrieve shows the error panel; other statuses are ignored.
		/// </summary>
		void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
		{
			if (statusUpdate == PaymentService.ProductStatusUpdate.NewDataAvailable)
			{
				ShopBundle bundle = shop.shopBundles[pricing.starterPack.bundleId];

				view.buttonText = paymentService.GetPrice(bundle.productId);

				string oldPrice = paymentService.GetOriginalPrice(bundle.productId, bundle.discount);
				if (!string.IsNullOrEmpty(oldPrice))
				{
					view.oldPriceText = oldPrice;
				}
				// On an empty result only the badge is hidden; the label keeps its previous text.
				view.showOldPrice = !string.IsNullOrEmpty(oldPrice);

				view.discountAmountText = string.Format(localizationService.GetText("ui_starterpack_discount_amount"), bundle.discount);

				view.InitContent(bundle.rewards);

				view.ShowErrorMessage(false);
			}
			else if(statusUpdate == PaymentService.ProductStatusUpdate.FailedToRetrieve)
			{
				view.ShowErrorMessage(true);
			}
		}

		/// <summary>
		/// A user who already owns the pack is routed to OnQuit, which closes the popup. Otherwise
		/// the funnel step is tracked, !PaymentStarted is dispatched and the purchase starts.
		/// </summary>
		void OnPurchase()
		{
			if (IsAcceptingInput())
			{
				if (user.hasBoughtStarterPack) {
					Log.Warning("STARTER PACK : USER ALREADY BOUGHT STARTER PACK (POPUP)");
					OnQuit();
					return;
				}

				ShopBundle bundle = shop.shopBundles[pricing.starterPack.bundleId];

				TrackPaymentFunnel("product_clicked", bundle.productId);

				managedViewEvent.Dispatch("!PaymentStarted");

				paymentService.Buy(bundle);

				trackingService.TrackEvent ("Offer", new Dictionary<string, object> {
					{"st1", "Buy"},
					{"st2", "StarterPack1"}
				});
			}
		}

		void TrackPaymentFunnel(string step, string productSelected = null)
		{
			trackPaymentFunnel.Dispatch(new TrackingCall.PaymentFunnelData {
				step = step,
				stepData = productSelected
			});
		}

		/// <summary>
		/// While input is accepted, dispatches !Close and tracks Offer/Close.
		/// </summary>
		void OnQuit()
		{
			IfAcceptingInput(() => 
			{				 
				managedViewEvent.Dispatch("!Close");

				trackingService.TrackEvent ("Offer", new Dictionary<string, object> {
					{"st1", "Close"},
					{"st2", "StarterPack1"}
				});
			});
		}

		/// <summary>
		/// Switches back to the standard panel and requests product info again; the answer arrives
		/// through OnPaymentServiceStatusChange.
		/// </summary>
		void OnRetry()
		{
			IfAcceptingInput(() => 
			{
				view.ShowErrorMessage(false);
				paymentService.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
			});
		}
	}
}
