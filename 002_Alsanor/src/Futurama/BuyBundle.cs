/*
 * Grants the shop bundle named by bundleId, then any purchase left pending in the shop UI state.
 * Each grant first charges hard currency when the bundle is priced in it, and stops if the user
 * has too little. It then applies every reward by type and marks starter-pack purchases. Currency
 * spends are reported through a tracking signal, with an item type taken from the id prefix.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class BuyBundle : Command
	{
		/// <summary>
		/// This is matched as a substring, so any bundle id that contains it counts as a starter
		/// pack.
		/// </summary>
		private const string STARTER_PACK_BUNDLE_ID = "starter_pack";

		[Inject] public string bundleId { get; set; }
		[Inject] public IShop shop { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ICollections collections { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject] public ISettings settings { get; set; }

		public override void Execute()
		{
			var bundle = shop.shopBundles[bundleId];
			HandleBuyBundle(bundle);

			// The pending bundle is granted after the requested one and then cleared. A failed
			// currency check in HandleBuyBundle also sets it to null, so a shortfall on the first
			// bundle drops the pending one.
			if (uiState.shop.pendingPurchase != null)
			{
				HandleBuyBundle(uiState.shop.pendingPurchase);
				uiState.shop.pendingPurchase = null;
			}
		}

		private void HandleBuyBundle(ShopBundle bundle)
		{
			if (bundle.priceType == ShopBundle.PriceType.HardCurrency)
			{
				if (user.currency < (int)bundle.price)
				{
					uiState.shop.pendingPurchase = null;
					Log.ErrorFormat("BUY BUNDLE : FAILED - INSUFFICIENT CURRENCY! Price {0} user currency {1}",
					                bundle.price, user.currency);
					return;
				}

				user.currency -= (int)bundle.price;

				TrackCurrencyTransaction(bundle);
			}

			uiState.collections.ClearCardClaimState();
			int rewardCount = bundle.rewards.Count;
			for (int i = 0; i < rewardCount; ++i)
			{
				HandleReward(bundle.rewards[i]);
			}

			if (bundle.id.Contains(STARTER_PACK_BUNDLE_ID))
			{
				user.hasBoughtStarterPack = true;
				saveUser.Dispatch(false);
			}
		}

		private void HandleReward(ShopBundle.Reward reward)
		{
			switch (reward.type)
			{
				case ShopBundle.Reward.Type.Currency:
					user.currency += reward.amount;
					break;

				case ShopBundle.Reward.Type.Boost:
					var boostData = user.GetBoostData(reward.boostType);
					boostData.amount += reward.amount;
					boostData.amountPurchased += reward.amount;
					break;

				case ShopBundle.Reward.Type.Card:
					// The predicate flags ids that are duplicates or are already queued to claim.
					// The chosen id is queued both on the user and in the UI state's next-claim
					// list.
					var card = collections.GetRandomCardInTierOrAbove(reward.cardTier, cardId => collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
					user.collectionsData.cardsToClaim.Add(card.id);
					uiState.collections.cardsToClaimNext.Add(card.id);
					audioService.Play(AudioId.CollectionsBuyCardPack);
					break;

				case ShopBundle.Reward.Type.CurrencySubscription:
					user.dailyBucks.StartDailyBucks(reward.duration, reward.amount);
					// The callback below captures these locals instead of the command's injected
					// properties.
					var managedViewEvent_ = managedViewEvent;
					var trackingService_ = trackingService;
					var uiState_ = uiState;
					var settings_ = settings;

					// This replaces any earlier handler. On success it tracks the offer and turns
					// off the starter-pack prompt. It then sets where the daily claim screen goes
					// on close, which is the shop, or the world map when payments are disabled,
					// and shows that screen.
					uiState.shop.onPurchaseFinished = (success) =>
					{
						if (success)
						{
							trackingService_.TrackEvent(
								"Offer",
								new Dictionary<string, object>()
								{
									{"st1", "Buy"},
									{"st2", "hc_subscription"},
								}
							);

							uiState_.dailyBucks.shouldShowStarterPackOnClose = false;

							uiState_.dailyBucks.onClose = !settings_.disablePayments ? (System.Action) (() => managedViewEvent_.Dispatch("!BackToShop")) : () => managedViewEvent_.Dispatch("!ShowWorldMap");

							managedViewEvent_.Dispatch("!ShowDailyBucksClaim");
						}
					};
					break;

				case ShopBundle.Reward.Type.UnlimitedLives:
					// The amount is in minutes, so 30 becomes 1800 seconds.
					beginUnlimitedLives.Dispatch(reward.amount * 60);
					break;
			}
		}

		private void TrackCurrencyTransaction(ShopBundle bundle)
		{
			string itemType = "bundle";
			// This reads the command's bundleId rather than bundle.id, so a pending bundle is
			// typed by the requested id. A first segment of "CardPack" gives "cards"; anything
			// else gives "bundle".
			var bundleIdSplit = bundleId.Split('_');
			if (bundleIdSplit.Length > 0)
			{
				switch (bundleIdSplit[0])
				{
					case "CardPack":
						itemType = "cards";
						break;
				}
			}

			var data = new TrackCurrencyTransaction.TransactionData
			{
				type = itemType,
				item = bundle.id,
				amountSpent = (int)bundle.price
			};
			trackCurrencyTransaction.Dispatch(data);
		}
	}
}
