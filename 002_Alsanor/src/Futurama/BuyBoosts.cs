/*
 * Buys a boost package with in-game currency when the balance covers the price. Otherwise, if
 * allowed, it opens the out-of-currency shop flow and retries the purchase afterwards; if not, it
 * shows the boost purchase screen.
 */
using System;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class BuyBoosts : strange.extensions.command.impl.Command
    {
        public BuyBoosts() {}
        [Inject]
        public bool startPurchaseOnOutOfCurrency { get; set; }
        [Inject]
        public Action onPurchaseSuccessfulCallback { get; set; }
        [Inject]
        public BoostType boostType { get; set; }
        [Inject]
        public BoostConfig.Package package { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }
        [Inject]
        public BuyBoostsSignal buyBoosts { get; set; }
        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }
        [Inject]
        public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        [Inject]
        public SaveUserSignal saveUser { get; set; }
        [Inject]
        public IUIState uiState { get; set; }

        
        public override void Execute()
        {
            var localBoostType = boostType;
            var package_amount = package.amount;
            var package_price = package.price;

                                    //  if user has enough currency, start it immediatly
            if (user.currency >= package_price) 
            {
                var localBoostData = user.GetBoostData(localBoostType);
                var localBoostsBefore = localBoostData.amount;
                TrackBuyBoosts(localBoostsBefore, localBoostType, package_amount, package_price);
                user.currency -= package_price;
                localBoostData.amount += package_amount; 
                
                // amountPurchased grows only for players whom tracking counts as payers.
                localBoostData.amountPurchased += trackingService.playerIsPayer ? package_amount : 0;
                saveUser.Dispatch(true);
                onPurchaseSuccessfulCallback();
            } 
            // if we are allowed to run outofCurrency flow, do that
            else if (startPurchaseOnOutOfCurrency) 
            {
                var localBuyBoosts = buyBoosts;
                var localOnPurchaseSuccesful = onPurchaseSuccessfulCallback;
                var localPackage = package;
                // For example, a price of 50 with 30 in hand requires 20 more.
                int missingCurrency = (package_price - user.currency);

                // Whether or not the shop purchase succeeded, the purchase is retried with the
                // out-of-currency flow disabled, so the retry either buys or shows the boost
                // purchase screen and never loops back here.
                uiState.shop.onPurchaseFinished = delegate(bool success) {
                    localBuyBoosts.Dispatch( false, localOnPurchaseSuccesful, localBoostType, localPackage);
                };

                // Clears any earlier pending purchase and marks the shop visit as coming from a
                // boost purchase before the out-of-currency event opens it.
                uiState.shop.pendingPurchase = null;
                uiState.outOfCurrency.isActive = true;
                uiState.outOfCurrency.amountCurrencyRequired = missingCurrency;
                uiState.shop.referral = UIState.Shop.Referral.BuyBoosts;

                managedViewEvent.Dispatch("!OutOfCurrency");
            }
            else 
            {
                managedViewEvent.Dispatch("!ShowBoostPurchase");
            }

            
        }

        void TrackBuyBoosts(int boostsBeforeBuying, BoostType type, int amount, int price)
        {
            // The item is the lower-cased boost type name, and amountBeforeBuying is the count
            // from before the package is added.
            var tracking = new TrackCurrencyTransaction.TransactionData
            {
                type = "ig_boost",  
                item = type.ToString().ToLower(),
                amountBought = amount,
                amountSpent = price,
                amountBeforeBuying = boostsBeforeBuying,
            };
            trackCurrencyTransaction.Dispatch(tracking);
        }

    }
}
