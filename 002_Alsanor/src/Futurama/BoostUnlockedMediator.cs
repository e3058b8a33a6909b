/*
 * Mediates the popup that announces a newly unlocked boost. RefreshView asks the boost config for
 * a boost that is new at the current world and level index. If one exists, it fills the view with
 * localized texts and the icon for its type; otherwise the view keeps its previous content.
 * Continue runs a one-shot callback from the UI state when one is set, and otherwise starts the
 * current level.
 */
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class BoostUnlockedMediator : ManagedMediator<IBoostUnlockedView>
    {
        #region Injected signals

        [Inject]
        public StartCurrentLevelSignal startCurrentLevel { get; set; }
        #endregion
        #region Context objects

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        #endregion
        #region Mediation methods

        protected override void WireUp() {
            view.onContinue += OnContinue;
            // Refreshing at wire-up fills the view at once, before any outside RefreshView call.
            RefreshView();
        }

        protected override void TearDown() {
            view.onContinue -= OnContinue;
        }

        public override void RefreshView() {
            BoostConfig config = boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);
            if(config != null)
            {
                BoostType type = config.type;

                view.title = localizationService.GetText("boosts_unlocked_title");
                view.subtitle = localizationService.GetText("boosts_buy_title_" + type);
                view.info = localizationService.GetText("boosts_unlocked_description_" + type);
                view.buttonText = localizationService.GetText("boosts_unlocked_button");
                view.type = type;
            }
        }

        #endregion

        #region Event handlers

        private void OnContinue() {
            IfAcceptingInput(()=>{
                // The callback is cleared after use, so a second continue starts the level
                // instead.
                if(uiState.boostUnlocked.onContinue != null) {
                    uiState.boostUnlocked.onContinue();
                    uiState.boostUnlocked.onContinue = null;
                    return;
                } 
                startCurrentLevel.Dispatch ();
            });
        }

        #endregion
    }
}
