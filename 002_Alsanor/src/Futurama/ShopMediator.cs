/*
 * Runs a shop popup: it builds the visible tabs and purchasable items from the shop configuration,
 * the user's progress and payment availability, hands them to the view, and reacts to tab, item,
 * close and retry events. OnShow picks the starting tab, and RefreshView rebuilds everything
 * through GetShopItemsForTab, GetViewDataForShopItems and GetLocaTexts. The payment status signal
 * triggers another rebuild once store product data arrives. Selecting an item leads to a
 * real-money purchase, an in-game currency purchase, a boost purchase screen, or an
 * out-of-currency detour that switches the same view to the currency tab and sets a close override
 * for the way back.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections.Generic;
using Alsanor.ThreadSafe;
using Alsanor.Futurama;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
	public class ShopMediator : ManagedMediator<IShopView>
	{
		[Inject] public  IShop      shop                    { get; set; }
		[Inject] public  IPaymentService    paymentService              { get; set; }
		[Inject] public  TrackPaymentFunnelSignal trackPaymentFunnel          { get; set; }
		[Inject] public  IUIState   uiState                 { get; set; }
		[Inject] public  BuyBundleSignal    buyBundle                   { get; set; }
		[Inject] public  IUser         user                    { get; set; }
		[Inject] public  ITrackingService   trackingService             { get; set; }
		[Inject] public  IOffers offers                  { get; set; }
		[Inject] public  IPricing       pricing                   { get; set; }
		[Inject] public AdvanceToNextLevelSignal    advanceToNextLevel          { get; set; }
		[Inject] public  PaymentServiceStatusChangedSignal paymentServiceStatusChanged        { get; set; }
		[Inject] public  IBoostsConfig  boostsConfig                { get; set; }
		[Inject] public  ILoadingScreenService loadingScreenService         { get; set; }
		[Inject] public  UpdateOffersSignal updateOffers                 { get; set; }
		[Inject] public  ISettings  settings                    { get; set; }
		[Inject] public  TrackFunnelSignal  trackFunnel                     { get; set; }

		/// <summary>
		/// Items of the shown tab. The view reports a shopIndex equal to an item's position in this
		/// list, even when some items were left out of the view data, so the list must always come
		/// from the same RefreshView call as the view data.
		/// </summary>
		private List<ShopItem> _currenctShopItems;
		/// <summary>
		/// Key into shop.shopItems; it is also sent with every tracking call and builds the title
		/// localization key.
		/// </summary>
		private string _currentTab;
		/// <summary>
		/// Set only by OnOutOfCurrency; while non-null, OnClose runs it instead of leaving, and a
		/// real-money purchase hooks card claiming onto the purchase result.
		/// </summary>
		private Action _overrideClose;
		/// <summary>
		/// Tab shown before the out-of-currency detour; it becomes the next startTab when a
		/// real-money purchase begins while the override is set.
		/// </summary>
		private string _beforOutOfCurrenyTab;

		protected override void WireUp()
		{
			view.onTabSelected += OnTabSelected;
			view.onItemSelected += OnItemSelected;
			view.onClose += OnClose;
			view.onRetry += OnRetry;
			// The status listener lets a pending product info request end in RefreshView or in the
			// error panel.
			paymentServiceStatusChanged.AddListener(OnPaymentServiceStatusChange);
		}

		protected override void TearDown()
		{
			view.onTabSelected -= OnTabSelected;
			view.onItemSelected -= OnItemSelected;
			view.onClose -= OnClose;
			view.onRetry -= OnRetry;
			paymentServiceStatusChanged.RemoveListener(OnPaymentServiceStatusChange);
		}
			

		protected override void OnShow()
		{
			// Created here because RefreshView starts by clearing it.
			_currenctShopItems = new List<ShopItem>();
			_currentTab = !String.IsNullOrEmpty(uiState.shop.startTab) ? uiState.shop.startTab : shop.defaultTab;
	
			// Out-of-currency mode overrides any requested start tab.
			if (uiState.outOfCurrency.isActive)
			{
				_currentTab = "currency";
			}
			if (uiState.shop.referral != UIState.Shop.Referral.None)
			{
				this.TrackPaymentFunnel("shop_opened");
			}
			base.OnShow();
			view.SetTutorialVisibility(uiState.shop.isTutorial);
			if (uiState.shop.isTutorial)
			{
				trackFunnel.Dispatch(970, "Buyer_tutorial_bucks_start");
			}
		}


		public override void RefreshView()
		{
			_currenctShopItems.Clear();
			bool showErrorPanel = false;
			List<ShopItemView.Data> itemsList = null;
			List<string> tabList = new List<string>();
			Dictionary<BoostType, bool> boostsUnlockStatus = new Dictionary<BoostType, bool>();
			bool isBoostUnlocked = false;
			bool hasPaymentButton = false;
			// Reads the unlock state of each configured boost; isBoostUnlocked becomes true if any
			// is unlocked, which decides whether the "boost" tab stays.
			foreach (BoostType type in boostsConfig.boosts.Keys)
			{
				bool isUnlocked = user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostUnlocked(type));
				boostsUnlockStatus.Add(type, isUnlocked);
				isBoostUnlocked |= isUnlocked;
			}
			// Single-tab modes show only the current tab, but it is still dropped below if it has
			// no items.
			if (uiState.shop.hideTabs || shop.tabBarDisabled || uiState.outOfCurrency.isActive)
			{
				tabList.Add(_currentTab);
			}
			else
			{
				tabList.AddRange(shop.shopItems.Keys);
				if (!isBoostUnlocked && tabList.Contains("boost"))
				{
					tabList.Remove("boost");
				}
			}
			int tabCount = tabList.Count;
			string firstvalidTabWithItems = String.Empty;
			List<ShopItemView.Data> currentTabDataList = null;
			List<ShopItemView.Data> firstValidDataList = null;
			List<ShopItem> firstValidShopItemList = null;
			bool cashPurchaseOnFirstTab = false;
			// Runs backwards so RemoveAt(i) never shifts an unvisited tab, and so the "first
			// valid" variables end up holding the lowest-index tab with items; with tabs
			// [currency, boost, bundles] and an empty currency tab, boost is the fallback.
			for (int i = tabCount - 1; i >= 0; --i)
			{
				List<ShopItem> shopItemList = GetShopItemsForTab(tabList[i]);
				// hasPaymentButton takes the value of the current tab only, so after the loop it
				// describes the tab that is shown.
				bool tabHasPaymentButton;
				itemsList = GetViewDataForShopItems(shopItemList, out tabHasPaymentButton);
				if (_currentTab == tabList[i])
				{
					hasPaymentButton = tabHasPaymentButton;
					_currenctShopItems = shopItemList;
					currentTabDataList = itemsList;
					if (itemsList.Count <= 0)
					{
						// The current tab produced no view data, for example when all of its items
						// are cash bundles hidden because payments are disabled in settings.
						cashPurchaseOnFirstTab = true;
					}
				}
				if (itemsList.Count <= 0)
				{
					tabList.RemoveAt(i);
				}
				else
				{
					// we remember the last valid tabcontent as failsafe in case the current tab has no items
					firstvalidTabWithItems = tabList[i];
					firstValidDataList = itemsList;
					firstValidShopItemList = shopItemList;
				}
			}
			// Switches to the fallback tab. Clearing hasPaymentButton keeps the error branches
			// below from firing for it.
			if (cashPurchaseOnFirstTab && !String.IsNullOrEmpty(firstvalidTabWithItems))
			{
				// preventing error loop because current tab contains only currency bundles that payment service can't supply on a disabled paymentbackend
				_currentTab = firstvalidTabWithItems;
				_currenctShopItems = firstValidShopItemList;
				hasPaymentButton = false;
				currentTabDataList = firstValidDataList;
			}
			itemsList = currentTabDataList;
			// Cash items on the shown tab, but payments are unavailable or no data remains: the
			// list is emptied and a message is shown instead, worded by whether payments are
			// disabled in settings.
			if (hasPaymentButton && (paymentService.paymentsDisabled || (itemsList != null && itemsList.Count <= 0)))
			{
				Log.Info("AD CURRENCY MEDIATOR : PAYMENT DISABLED");
				view.errorText = localizationService.GetText(!settings.disablePayments ? "ui_shop_payment_disabled" : "ui_outofbucks_info");
				showErrorPanel = true;
				itemsList.Clear();
			}
			else if (hasPaymentButton && !paymentService.hasProductDetails)
			{
				Log.Info("AD CURRENCY MEDIATOR : MISSING PRODUCT DETAILS - REQUESTING THEM NOW");
				paymentService.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
				view.errorText = localizationService.GetText("ui_shop_caption");
				showErrorPanel = true;
				itemsList.Clear();
			}
			// By now tabList holds only tabs that have items.
			view.Setup(itemsList, tabList, boostsUnlockStatus, _currentTab, uiState.shop.isTutorial);
			view.ShowErrorPanel(showErrorPanel);
			// The out-of-bucks title and button text apply only when payments are disabled in
			// settings and the error panel is visible; OnRetry then closes rather than retrying.
			if (settings.disablePayments && showErrorPanel)
			{
				view.titleText = localizationService.GetText("ui_outofbucks_title");
				view.errorButtonText = localizationService.GetText("ui_outofbucks_button");
			}
			else
			{
				view.titleText = localizationService.GetText("ui_shop_tab_" + _currentTab);
				view.tutorialText = localizationService.GetText("tutorial_bucks_02");
			}
			audioService.Play(AudioId.PopupAppearing, CharacterId.Default, -1, 0.2f);
		}

		private void OnRetry()
		{
			// With payments disabled in settings, the error button acts as close. Otherwise
			// product info is requested again and the answer arrives through the status signal.
			if (IsAcceptingInput())
			{
				if (settings.disablePayments)
				{
					OnClose();
					return;
				}
				view.ShowErrorPanel(false);
				paymentService.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
			}
		}

		private void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
		{
			Log.InfoFormat("AD CURRENCY MEDIATOR : PAYMENTSERVICE STATUS CHANGED TO {0}", statusUpdate);
			// Other status values are only logged.
			if (statusUpdate == PaymentService.ProductStatusUpdate.NewDataAvailable)
			{
				RefreshView();
			}
			else if (statusUpdate == PaymentService.ProductStatusUpdate.FailedToRetrieve)
			{
				view.ShowErrorPanel(true);
			}
		}

		private void OnTabSelected(string tabId)
		{
			if (uiState.shop.isTutorial)
			{
				trackFunnel.Dispatch(972, "Buyer_tutorial_bucks_step_number");
			}
			// Updated before tracking so the event carries the newly selected tab.
			_currentTab = tabId;
			this.TrackPaymentFunnel("shop_tab");
			RefreshView();
		}

		private void OnItemSelected(int shopIndex)
		{
			if (IsAcceptingInput())
			{
				// shopIndex is a position in _currenctShopItems as built by the last RefreshView.
				ShopItem item = _currenctShopItems[shopIndex];
				// The tutorial click buys nothing: it ends the tutorial, stores the bundle's price
				// text, grants the configured gift amount and reports success.
				if (uiState.shop.isTutorial)
				{
					uiState.shop.isTutorial = false;
					ShopBundle bundle = shop.shopBundles[item.bundleId];
					uiState.shop.tutorialPriceText = GetBundlePrice(bundle);
					user.currency += settings.buyerTutorials.bucksGiftAmount;
					managedViewEvent.Dispatch("!BucksTutorialSuccess");
					trackFunnel.Dispatch(973, "Buyer_tutorial_bucks_step_number");
					return;
				}
			
				switch (item.type)
				{
					case ShopItem.Type.Bundle:
						{
							ShopBundle bundle = shop.shopBundles[item.bundleId];
							// A subscription bundle while a subscription is active opens the daily
							// claim screen instead of buying again. startTab is set after Reset so
							// it is what remains for reopening the shop.
							if (user.dailyBucks.IsSubcriptionActive() && (bundle.rewards.Find(r => r.type == ShopBundle.Reward.Type.CurrencySubscription) != null))
							{
								uiState.dailyBucks.shouldShowStarterPackOnClose = false;
								managedViewEvent.Dispatch("!ShowDailyBucksClaim");
								uiState.shop.Reset();
								uiState.shop.startTab = _currentTab;
							}
							else if (bundle.priceType == ShopBundle.PriceType.USDollar)
							{
								// An already bought starter pack is not sold again; the shop just
								// closes.
								if (user.hasBoughtStarterPack && bundle.id == pricing.starterPack.bundleId)
								{
									Log.Warning("STARTER PACK : USER ALREADY BOUGHT STARTER PACK (Shop)");
									// the shop is opened by an already storePurchased starter pack so we close the shop.
									OnClose();
									return;
								}
								// Inside the out-of-currency detour. The callback reads locals
								// copied from the injected properties, so it uses the instances
								// present at the click. It goes to card claiming, through the
								// loading screen when opened from the map and the world map is on
								// the screen stack, and it clears the override.
								if (_overrideClose != null)
								{
									var uiState_ = uiState;
									var audioService_ = audioService;
									var managedViewEvent_ = managedViewEvent;
									var loadingScreenService_ = loadingScreenService;
									var uiFlow_ = uiFlow;
									uiState.shop.onPurchaseFinished = delegate(bool success)
									{
										audioService_.Play(AudioId.SpendCurrency, CharacterId.Default);
										uiState_.collections.referralClaimCard = UIState.Collections.Referral.CardShop;
										if (uiState_.shop.context == UIState.Shop.Context.Map && uiFlow_.screenStack.Contains("WorldMap"))
										{
											loadingScreenService_.StartLoading(() => managedViewEvent_.Dispatch("!ClaimCards"));
										}
										else
										{
											managedViewEvent_.Dispatch("!ClaimCards");
										}
										uiState_.shop.Reset();
										_overrideClose = null;
									};
								}
								else if (!uiState.outOfCurrency.isActive) // out of currency is a special case where we dont want to close the shop
								{
									
									var updateOffers_ = updateOffers;
									var managedViewEvent_ = managedViewEvent;
									uiState.shop.onPurchaseFinished = delegate(bool success)
									{
										updateOffers_.Dispatch();
										managedViewEvent_.Dispatch("!ShowShop");
									};
								}

								// Order matters: out-of-currency state is cleared and shop state
								// reset before startTab is written, and only then does the
								// purchase start.
								this.TrackPaymentFunnel("product_clicked", bundle.productId);
								managedViewEvent.Dispatch("!PaymentStarted");
								uiState.outOfCurrency.isActive = false;
								uiState.shop.Reset();
								uiState.shop.startTab = _overrideClose != null ? _beforOutOfCurrenyTab : _currentTab;
								paymentService.Buy(bundle);

							}
							else if (user.currency >= bundle.price)
							{
								buyBundle.Dispatch(bundle.id);
								if (item.view == ShopItem.View.CardPack)
								{
									audioService.Play(AudioId.SpendCurrency, CharacterId.Default);

									uiState.collections.purchasedCardPackId = bundle.id;
									uiState.collections.referralClaimCard = UIState.Collections.Referral.CardShop;
									if (uiState.shop.context == UIState.Shop.Context.Map)
									{
										loadingScreenService.StartLoading(() => managedViewEvent.Dispatch("!ClaimCards"));
									}
									else
									{
										managedViewEvent.Dispatch("!ClaimCards");
									}
									uiState.shop.Reset();
								}
							}
							else
							{
								// Not enough currency. Card packs are tracked as a new shop
								// opening with a card referral, then the detour to the currency
								// tab begins.
								if (bundle.id.Contains("card_pack"))
								{
									uiState.shop.referral = UIState.Shop.Referral.BuyCards;
									this.TrackPaymentFunnel("shop_opened");
								}
								OnOutOfCurrency(bundle);
							}
						}
						break;
					case ShopItem.Type.Offer:
						{
							// The bundle is resolved again at click time through GetOfferBundleId.
							ShopBundle bundle = shop.shopBundles[GetOfferBundleId()];
							this.TrackPaymentFunnel("product_clicked", bundle.productId);
							managedViewEvent.Dispatch("!PaymentStarted");
							uiState.shop.Reset();
							paymentService.Buy(bundle);
						}
						break;
					case ShopItem.Type.Boost:
						{
							// Only unlocked boosts open the purchase screen, and closing that
							// screen returns to the shop on the same tab.
							if (user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostUnlocked(item.boostType)))
							{
								var managedViewEvent_ = managedViewEvent;
								uiState.boostPurchase.boostType = item.boostType;
								uiState.boostPurchase.onClose = delegate
								{
									uiState.shop.startTab = _currentTab;
									managedViewEvent_.Dispatch("!BackToShop");
								};
								managedViewEvent.Dispatch("!ShowBoostPurchase");
								uiState.shop.Reset();
							}
						}
						break;
				}
			}
		}

		private void OnClose()
		{
			if (IsAcceptingInput())
			{
				audioService.Play(AudioId.NegativeButton, CharacterId.Default);
				audioService.Play(AudioId.PopupDisappearing, CharacterId.Default);

				// During the detour, close returns to the previous tab instead of leaving the
				// shop.
				if (_overrideClose != null)
				{
					_overrideClose();
					_overrideClose = null;
				}
				else
				{
					this.TrackPaymentFunnel("shop_close");
					if (uiState.shop.onClose != null)
					{
						uiState.shop.onClose();
					}

					// After the onClose callback, only the first matching exit runs: continue to
					// the next level, go back from out of currency, load the world map when it is
					// not on the stack, show collections, or plain close.
					if (uiState.dailyBucks.shouldContinueOnClose)
					{
						advanceToNextLevel.Dispatch(_screenId, true);
						uiState.dailyBucks.shouldContinueOnClose = false;
					}
					else if (uiState.outOfCurrency.isActive)
					{
						uiState.outOfCurrency.isActive = false;
						uiState.outOfCurrency.amountCurrencyRequired = 0;
						managedViewEvent.Dispatch("!Back");

					}
					else if (!uiFlow.screenStack.Contains("WorldMap") && uiState.shop.context == UIState.Shop.Context.Map)
					{
						loadingScreenService.StartLoading(() => managedViewEvent.Dispatch(_screenId + "!ShowWorldMap"));
					}
					else if (uiState.shop.context == UIState.Shop.Context.Collection)
					{
						managedViewEvent.Dispatch(_screenId + "!ShowCollections");
					}
					else
					{
						managedViewEvent.Dispatch(_screenId + "!Close");
					}
					uiState.shop.Reset();
				}
			}
		}

		/// <summary>
		/// Starts the out-of-currency detour. The pending bundle is kept in uiState, and the view
		/// is hidden and shown again in currency mode without leaving the screen.
		/// </summary>
		private void OnOutOfCurrency(ShopBundle bundle)
		{
			uiState.shop.pendingPurchase = bundle;
			// Captured in a local because _currentTab becomes "currency" before the override runs.
			string currentTab = _currentTab;
			uiState.collections.purchasedCardPackId = uiState.shop.pendingPurchase.id;
			_overrideClose = delegate
			{
				_managedView.Hide(delegate
				{
					_managedView.Show();
					_currentTab = currentTab;
					uiState.outOfCurrency.isActive = false;
					uiState.outOfCurrency.amountCurrencyRequired = 0;
					RefreshView();
				});
			};
			_managedView.Hide(delegate
			{
				_managedView.Show();
				// isActive is set before RefreshView so the tab list collapses to the single
				// currency tab. The required amount is the floored price (12.7 becomes 12) and
				// filters out smaller currency bundles in GetShopItemsForTab.
				uiState.outOfCurrency.isActive = true;
				uiState.outOfCurrency.amountCurrencyRequired = Mathf.FloorToInt(bundle.price);
				_beforOutOfCurrenyTab = _currentTab;
				_currentTab = "currency";
				RefreshView();
			});
		}

		private void TrackPaymentFunnel(string step, string productSelected = null)
		{
			// Reads _currentTab and the referral at call time, so callers update them first.
			this.trackPaymentFunnel.Dispatch(new TrackingCall.PaymentFunnelData{step = step, stepData = productSelected, tab = _currentTab, source = UIState.Shop.ReferralToTrackingString(uiState.shop.referral)});
		}

		/// <summary>
		/// Builds a new ShopItem from each configured entry of the tab; the changes below are made
		/// only on that new object.
		/// </summary>
		private List<ShopItem> GetShopItemsForTab(string tabName)
		{
			var shopItemList = new List<ShopItem>();
			int itemCount = shop.shopItems[tabName].Count;
			for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
			{
				ShopItem shopItem = new ShopItem(shop.shopItems[tabName][itemIndex]);
				shopItem.BakeConditions(user.levelProgress, trackingService.amountDollarsSpent);
				// Subscription bundles are dropped while daily bucks are disabled.
				if (!pricing.dailyBucksEnabled && shopItem.type == ShopItem.Type.Bundle)
				{
					var bundle = shop.shopBundles[shopItem.bundleId];
					if (bundle.rewards.Find(r => r.type == ShopBundle.Reward.Type.CurrencySubscription) != null)
						shopItem.type = ShopItem.Type.Unaviable;

				}
				// Offer items become bundles for the current offer; an empty id means no offer is
				// running, so the item is dropped.
				if (shopItem.type == ShopItem.Type.Offer)
				{
					shopItem.type = ShopItem.Type.Bundle;
					shopItem.bundleId = GetOfferBundleId();
					if (String.IsNullOrEmpty(shopItem.bundleId))
					{
						shopItem.type = ShopItem.Type.Unaviable;
					}
				}
				if (shopItem.type == ShopItem.Type.FavouritBoost)
				{
					shopItem = FindFavouritBoost(shopItem);
				}
				// In out-of-currency mode an item is also dropped when its bundle's first reward
				// is below the required amount; with 50 required, a bundle granting 40 is skipped.
				if (shopItem.type == ShopItem.Type.Unaviable ||  (uiState.outOfCurrency.isActive && shop.shopBundles[shopItem.bundleId].rewards[0].amount < uiState.outOfCurrency.amountCurrencyRequired))
				{
					continue;
				}

				shopItemList.Add(shopItem);
			}
			return shopItemList;

		}

		/// <summary>
		/// Turns items into view data. The out flag is true whenever any item is a dollar bundle,
		/// whether or not it ends up visible.
		/// </summary>
		private List<ShopItemView.Data> GetViewDataForShopItems(List<ShopItem> itemList, out bool tabHasCashPurchase)
		{
			var viewList = new List<ShopItemView.Data>();
			var itemCount = itemList.Count;
			tabHasCashPurchase = false;
			for (int itemIndex = 0; itemIndex < itemCount; ++itemIndex)
			{
				var item = itemList[itemIndex];
				// Boost and unavailable items carry no bundle.
				var bundle = item.type == ShopItem.Type.Boost || item.type == ShopItem.Type.Unaviable ? null : shop.shopBundles[item.bundleId];
				bool subscriptionActive = user.dailyBucks.IsSubcriptionActive();
				var data = new ShopItemView.Data
				{
					shopItemConfig = item,
					shopIndex = itemIndex,
					bundleConfig = bundle,
					locaTexts = GetLocaTexts(item),
					subscriptionActive = subscriptionActive,
					paymentsDisabled = this.settings.disablePayments,
					claimedToday = user.dailyBucks.lastClaim.Day == DateTime.Now.Day,
					freeText = localizationService.GetText("ui_buyer_tutorial_free"),
					tutorialText = localizationService.GetText("tutorial_bucks_03")
				};
				// With payments enabled every item is shown; with payments disabled only boosts
				// and non-dollar bundles are shown, and dollar bundles are hidden.
				if (!settings.disablePayments)
				{
					viewList.Add(data);
				}
				else
				{
					if (item.type == ShopItem.Type.Boost || (bundle != null && bundle.priceType != ShopBundle.PriceType.USDollar))
					{
						viewList.Add(data);
						
					}
					else if (bundle != null && bundle.priceType == ShopBundle.PriceType.USDollar)
					{
						tabHasCashPurchase = true;
					}
				}
				tabHasCashPurchase |= (bundle != null && bundle.priceType == ShopBundle.PriceType.USDollar);
			}
			return viewList;
		}



		/// <summary>
		/// Collects localized texts per view type under the keys the item view reads.
		/// </summary>
		private Dictionary<string, string> GetLocaTexts(ShopItem item)
		{
			var bundle = item.type == ShopItem.Type.Bundle ? shop.shopBundles[item.bundleId] : null;
			var texts = new Dictionary<string, string>();
			switch (item.view)
			{
				case ShopItem.View.Currency:
					texts.Add("price", GetBundlePrice(bundle));
					texts.Add("popularChoice", localizationService.GetText("ui_shop_package_popular"));
					texts.Add("bestValue", localizationService.GetText("ui_shop_package_best_value"));
					break;
				case ShopItem.View.CardPack:
					// Tier Counter logic START
					int[] tierAndQuantity = new int[5];
					// Counts rewards per card tier in five slots indexed by tier; tiers [0, 0, 2]
					// give "2 x" the tier 0 text and "1 x" the tier 2 text, as tierContentText0
					// and tierContentText1.
					bundle.rewards.ForEach(r => tierAndQuantity[(int)r.cardTier]++);
					var infoTexts = new List<string>();
					for (int t = 0; t < tierAndQuantity.Length; ++t)
					{
						if (tierAndQuantity[t] > 0)
						{
							var tierText = localizationService.GetText(((Collection.Card.Tier)t).ToLocaKey());
							infoTexts.Add(tierAndQuantity[t] + " x " + tierText);
						}
					}
					var textCount = infoTexts.Count;
					for(int i = 0; i < textCount; i++)
					{
						texts.Add("tierContentText"+i, infoTexts[i]);
					}
					// Tier Counter logic END
					texts.Add("price", GetBundlePrice(bundle));
					texts.Add("title", localizationService.GetText("ui_collections_shop_" + bundle.id));
					texts.Add("includes", localizationService.GetText("ui_collections_shop_includes"));
					texts.Add("button", localizationService.GetText("ui_collections_shop_button_buy"));
					break;
				case ShopItem.View.Boost:
					int introLevel = boostsConfig.boosts[item.boostType].introductionLevel;
					if (user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostUnlocked(item.boostType)))
					{
						texts.Add("title", localizationService.GetText("boosts_name_" + item.boostType));
						texts.Add("description", localizationService.GetText("boosts_description_" + item.boostType));
					}
					else
					{
						// A locked boost shows the level that introduces it.
						texts.Add("title", localizationService.GetText("ui_pre_game_boost_info_locked_title", introLevel));
						texts.Add("description", localizationService.GetText("boost_locked_tooltip", introLevel));
					}
					break;
				case ShopItem.View.GenericBundle:
					texts.Add("title", localizationService.GetText("ui_shop_bundle_title_" + item.bundleId));
					texts.Add("price", GetBundlePrice(bundle));
					// The old price is added only for discounted bundles.
					if (bundle.discount > 0)
					{
						texts.Add("oldPrice", paymentService.GetOriginalPrice(bundle.productId, bundle.discount));
					}
					break;
				case ShopItem.View.DailyBucks:
					int daysLeft = 0;
					if (user.dailyBucks.IsSubcriptionActive())
					{
						var subEnd = user.dailyBucks.subscriptionEnd;
						var now = Time.Now();
						// Days from today's midnight to the subscription end, floored; an end 3.5
						// days away gives 3.
						var diff = subEnd - now.Date;
						daysLeft = Mathf.FloorToInt((float)diff.TotalDays);
					}

					var reward = bundle.rewards.Find(r => r.type == ShopBundle.Reward.Type.CurrencySubscription);
					texts.Add("title", localizationService.GetText("ui_shop_daily_bucks"));
					texts.Add("upTo", localizationService.GetText("ui_shop_daily_bucks_upto"));
					texts.Add("description", localizationService.GetText("ui_shop_daily_bucks_description", reward.amount, reward.duration));
					texts.Add("descriptionRunning", localizationService.GetText("ui_shop_daily_bucks_description_running"));
					texts.Add("timeLeft", localizationService.GetText("ui_shop_daily_bucks_time_left", daysLeft));
					texts.Add("price", GetBundlePrice(bundle));
					texts.Add("freeClaim", localizationService.GetText("ui_addcurrency_free_bucks_button"));
					break;
				case ShopItem.View.Offer:
					// Starter pack offers show no timer.
					if (bundle.id.Contains("starter_pack"))
					{
						texts.Add("title", localizationService.GetText("ui_shop_starterpack"));
						texts.Add("time", String.Empty);
					}
					else
					{
						texts.Add("title", localizationService.GetText("ui_offer_" + offers.currentOffer.id + "_title"));
						// Whole days left, truncated. 2 or more use the plural text, 1 the
						// singular, and anything less, including negative values, the
						// less-than-one text.
						var daysLeftTimer = (int)(offers.currentOffer.end - Time.UtcNow()).TotalDays;
						string daysLeftText = null;
						if (daysLeftTimer >= 2)
						{
							daysLeftText = localizationService.GetText("ui_offer_timer_plural", daysLeftTimer);
						}
						else if (daysLeftTimer == 1)
						{
							daysLeftText = localizationService.GetText("ui_offer_timer_singular", daysLeftTimer);
						}
						else
						{
							daysLeftText = localizationService.GetText("ui_offer_timer_lessthanone");
						}
						texts.Add("time", daysLeftText);
					}
					texts.Add("price", paymentService.GetPrice(bundle.productId));
					break;
				case ShopItem.View.BoosterBundle:
					texts.Add("title", localizationService.GetText("ui_shop_bundle_title_" + item.bundleId));
					texts.Add("price", GetBundlePrice(bundle));
					break;
			}
			return texts;
		}

		/// <summary>
		/// Chooses the boost with the highest tracked usage. Ties are broken by the first package's
		/// integer price per unit (price 10 for amount 3 gives 3), and the later boost wins an
		/// equal value. With no usage at all, the item becomes unavailable and is filtered out.
		/// </summary>
		private ShopItem FindFavouritBoost(ShopItem item)
		{
			var maxBoostUsage = 0;
			var boostTypeMax = new List<BoostType>();
			foreach (var usage in trackingService.boostUsage)
			{
				if (usage.Value > maxBoostUsage)
				{
					maxBoostUsage = usage.Value;
					boostTypeMax.Clear();
					boostTypeMax.Add(usage.Key);
				}
				else if (usage.Value == maxBoostUsage)
				{
					boostTypeMax.Add(usage.Key);
				}
			}
			if (maxBoostUsage > 0)
			{
				var bestValue = 0;
				var candidate = BoostType.None;
				var count = boostTypeMax.Count;
				for (var i = 0; i < count; ++i)
				{
					var boostType = boostTypeMax[i];
					var package = boostsConfig.boosts[boostType].packages[0];
					int value = package.price / package.amount;
					if (value >= bestValue)
					{
						bestValue = value;
						candidate = boostType;
					}
				}
				item.type = ShopItem.Type.Boost;
				item.boostType = candidate;
			}
			else
			{
				item.type = ShopItem.Type.Unaviable;
			}
			return item;
		}

		/// <summary>
		/// The starter pack takes priority over the current offer. An empty result means nothing is
		/// on offer.
		/// </summary>
		private string GetOfferBundleId()
		{
			var bundleId = string.Empty;
			if (ShouldShowStartPack())
			{
				bundleId = pricing.starterPack.bundleId;
			}
			else if (offers.offerAvailable)
			{
				bundleId = offers.currentBundle.id;
			}
			return bundleId;
		}

		private bool ShouldShowStartPack()
		{
			var startPackUnlocked = user.starterPackUnlockTime;
			var currentTime = Time.EpochTime();
			// Visibility window in epoch seconds: unlocked at 1000 with a 2-hour timer, the pack
			// shows from 1000 until just before 8200.
			var starterPackExpiredTime = user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600;
			return startPackUnlocked > 0 &&  currentTime >= startPackUnlocked &&  currentTime < starterPackExpiredTime && !user.hasBoughtStarterPack && !settings.disablePayments;
		}

		private string GetBundlePrice(ShopBundle bundle)
		{
			// Dollar bundles show the price string from the payment service; others show their
			// in-game price as a number.
			return bundle.priceType == ShopBundle.PriceType.USDollar ? paymentService.GetPrice(bundle.productId) : bundle.price.ToString();
		}
	}
}
