/*
 * Refills the user's lives to lives.maxLives for pricing.livesRefillPrice. With enough currency it
 * buys at once, shows "!LivesAdded" with the callback attached and also calls
 * onPurchaseSuccessCallback directly. Otherwise it retains the command and opens the
 * out-of-currency shop. When a purchase finishes it checks the balance again: it either buys and
 * calls the callback or falls back to "!AddLives", and then releases.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class BuyLives : Command
	{
		[Inject] public Action onPurchaseSuccessCallback { get; set; }

		[Inject] public IUser user { get; set; }
		[Inject] public ILives lives { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IPricing pricing { get; set; }
		[Inject] public UpdateAppUISignal updateAppUI { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public BuyLivesSignal buyLives { get; set; }
		[Inject] public IUIState uiState { get; set; }

		public override void Execute()
		{
			if (UserHasSufficientCurrency())
			{
				HandleBuyLives();

				uiState.livesAdded.callback = onPurchaseSuccessCallback;
                managedViewEvent.Dispatch("!LivesAdded");

				if (onPurchaseSuccessCallback != null)
				{
					onPurchaseSuccessCallback();
				}
			}
			else
			{
				var missingCurrency = pricing.livesRefillPrice - user.currency;
				// Retain keeps the command alive while the shop is open, because the delegates
				// below call back into it. Closing the shop or finishing a purchase releases it.
				Retain();
				uiState.shop.Reset();
				uiState.outOfCurrency.isActive = true;
				uiState.outOfCurrency.amountCurrencyRequired = missingCurrency;
				uiState.shop.onClose = () => { Release(); };
				uiState.shop.referral = UIState.Shop.Referral.AddLives;
				uiState.shop.onPurchaseFinished = delegate
				{
					// The balance is checked again because the shop purchase may still leave too
					// little currency.
					if (UserHasSufficientCurrency())
					{
						HandleBuyLives();

						if (onPurchaseSuccessCallback != null)
						{
							onPurchaseSuccessCallback();
						}
					}
					else
					{
						managedViewEvent.Dispatch("!AddLives");
					}

					Release();
				};
				managedViewEvent.Dispatch("!OutOfCurrency");
			}
		}

		private bool UserHasSufficientCurrency()
		{
			return user.currency >= pricing.livesRefillPrice;
		}

		private void HandleBuyLives()
		{
			// Lives are read before they are overwritten. With a maximum of 5 and 2 held, the
			// tracking reports 3 bought and 2 before buying.
			int livesBeforeStep = user.lives;
			TrackBuyLives(lives.maxLives - livesBeforeStep, pricing.livesRefillPrice, livesBeforeStep);

			UpdatedLastRoundStatistics();

			// The full refill price is charged however many lives were missing.
			user.currency -= pricing.livesRefillPrice;
			user.lives = lives.maxLives;

			saveUser.Dispatch(true);

			updateAppUI.Dispatch();
		}

		private void UpdatedLastRoundStatistics()
		{
			if (!lastRoundStatistics.itemsBought.ContainsKey("lives"))
			{
				lastRoundStatistics.itemsBought["lives"] = 0;
			}
			lastRoundStatistics.itemsBought["lives"] += 1;
		}

		private void TrackBuyLives(int amountBought, int amountSpent, int amountBeforeBuying)
		{
			trackCurrencyTransaction.Dispatch(new TrackCurrencyTransaction.TransactionData
			{
				type = "lives",
				item = "lives",
				amountBought = amountBought,
				amountSpent = amountSpent,
				amountBeforeBuying = amountBeforeBuying
			});
		}
	}
}
