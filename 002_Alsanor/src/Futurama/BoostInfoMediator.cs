/*
 * Mediates the boost info popup. RefreshView localizes the title and description keyed by the
 * boost type stored in the shared UI state. It then hands that type to the view and asks the view
 * to refresh its icons. Closing through the view or the back button dispatches a "<screen
 * id>!Close" event.
 */
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{

    public class BoostInfoMediator : ManagedMediator<IBoostInfoView>
    {
        #region Context objects

        [Inject]
        public IUIState uiState { get; set; }

        #endregion
        #region Mediation methods

        protected override void WireUp() {
            view.onClose += OnClose;
        }

        protected override void TearDown() {
            view.onClose -= OnClose;
        }

        public override void RefreshView() {

            view.titleText = localizationService.GetText("ui_boost_info_title_" + uiState.boostInfo.boostType);
            view.descriptionText = localizationService.GetText("boosts_description_" + uiState.boostInfo.boostType);
            view.backButtonText = localizationService.GetText("ui_ingame_boost_info_button");
            view.boostType = uiState.boostInfo.boostType;
            // Refresh must follow the boostType assignment, because the view picks its icon from
            // that value.
            view.Refresh();
        }

        #endregion

        #region Event handlers

        private void OnClose() {
            IfAcceptingInput(delegate
                {
                    managedViewEvent.Dispatch(_screenId + "!Close");
                });
        }

        protected override void OnBackButtonPressed()
        {
            // OnClose runs its own input check, so this outer check gates on the same condition a
            // second time.
            IfAcceptingInput (OnClose);
        }

        #endregion
    }
}
