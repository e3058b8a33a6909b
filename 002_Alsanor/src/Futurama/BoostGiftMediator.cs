/*
 * Mediates the boost gift popup. RefreshView reads the gifted boost's type and gift amount from
 * the shared UI state and fills the view with localized texts keyed by that type. Both the view's
 * continue event and the back button dispatch a "<screen id>!Continue" managed view event.
 */
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{

    public class BoostGiftMediator : ManagedMediator<IBoostGiftView>
    {
        #region Context objects

        [Inject]
        public IUIState uiState { get; set; }

        #endregion
        #region Mediation methods

        protected override void OnBackButtonPressed ()
        {
            // Back is treated as continue, but only while the mediator accepts input.
            IfAcceptingInput (OnContinue);
        }

        protected override void WireUp ()
        {
            view.onContinue += OnContinue;
        }

        protected override void TearDown ()
        {
            view.onContinue -= OnContinue;
        }

        public override void RefreshView ()
        {
            BoostType type = uiState.boostGift.boostConfig.type;
            int amount = uiState.boostGift.boostConfig.giftAmount;

            view.title = localizationService.GetText ("boosts_gift_title");
            view.subtitle = localizationService.GetText ("boosts_buy_title_" + type);
            view.info = localizationService.GetText ("boosts_description_" + type);
            // For example, a gift amount of 3 shows as "3x".
            view.amount = string.Format ("{0}x", amount);
            view.buttonText = localizationService.GetText ("boosts_gift_button");
            view.type = type;
        }

        #endregion

        #region Event handlers

        private void OnContinue ()
        {
            managedViewEvent.Dispatch (_screenId + "!Continue");
        }

        #endregion
    }
}
