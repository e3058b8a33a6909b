/*
 * Keeps the boss battle HUD view in step with game signals. OnRegister subscribes to progress,
 * game start, game won and combo signals, then pulls an initial progress snapshot. OnRemove
 * unsubscribes the same four handlers. Progress updates refresh the view, play flight and hit
 * sounds when an objective was scored, and play a switch sound when the current player differs
 * from the one last recorded in _currentPlayer.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BossBattleHUDMediator : Mediator<IBossBattleHUDView>
    {
        [Inject] public BossBattleProgressUpdatedSignal progressUpdated { get; set; }
        [Inject] public BossBattleTriggerComboEffectSignal bossBattleTriggerComboEffect { get; set; }
        [Inject] public InitBossBattleUISignal initBossBattleUI { get; set; }
        [Inject] public StartGameSignal startGame { get; set; }
        [Inject] public IAudioService audioService { get; set; }
        [Inject] public IGame game { get; set; }
        [Inject] public GameWonSignal gameWon { get; set; }
        /// <summary>
        /// Last player id seen, seeded by InitBossBattleUI, so the switch sound plays only on an
        /// actual change of player.
        /// </summary>
        private PlayerTypeId _currentPlayer;

        public override void OnRegister()
        {
            base.OnRegister();
            progressUpdated.AddListener(OnProgressUpdated);
            startGame.AddListener(OnGameStarted);
            gameWon.AddListener(OnGameWon);
            bossBattleTriggerComboEffect.AddListener(OnTriggerComboEffect);
            InitBossBattleUI();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            progressUpdated.RemoveListener(OnProgressUpdated);
            startGame.RemoveListener(OnGameStarted);
            gameWon.RemoveListener(OnGameWon);
            bossBattleTriggerComboEffect.RemoveListener(OnTriggerComboEffect);
        }

        /// <summary>
        /// Dispatches a ReturnValue wrapper pre-filled with a fresh BossBattleProgress, which
        /// listeners of the signal may fill or replace. After Dispatch returns, the result is read
        /// back to seed _currentPlayer and draw the HUD without animation.
        /// </summary>
        public void InitBossBattleUI()
		{
			ReturnValue<BossBattleProgress> progress = new ReturnValue<BossBattleProgress>();
			progress.value = new BossBattleProgress();
			initBossBattleUI.Dispatch(progress);
			_currentPlayer = progress.value.currentPlayerId;
			view.Refresh(progress.value, false);
		}

        private void OnProgressUpdated(BossBattleProgress progress)
        {
            // The pause button stays available until the won banner has finished.
            view.SetPauseButtonActive(!game.wonBannerFinished);
            bool animate = ShouldAnimate(progress.objectiveScored);
            // Refresh reports how long its effect lasts, and that duration sets the length of the
            // hit sound below.
            float effectDuration = view.Refresh(progress, animate);
            if (animate)
            {
                PlayObjectiveSoundEffects(progress, effectDuration);
            }

            if (_currentPlayer != progress.currentPlayerId)
            {
                audioService.Play(AudioId.BossBattleSwitchPlayer);
                _currentPlayer = progress.currentPlayerId;
            }
        }

        private void OnTriggerComboEffect(PlayerTypeId currentPlayer)
        {
            view.TriggerComboEffect(currentPlayer);
            audioService.Play(AudioId.BossBattleColorComboCompleted);
            audioService.Play(AudioId.BossBattleFlight);
            // The combo hit sound uses the fixed combo duration rather than a value reported by
            // the view.
            audioService.Play(AudioId.BossBattleHit, CharacterId.Default, -1, BossBattleHUDTiming.COMBO_EFFECT_DURATION);
        }

        private void OnGameWon()
        {
            view.OnGameWon();
            view.SetPauseButtonActive(false);
        }

        private bool ShouldAnimate(ObjectiveScored objectiveScored)
        {
            // Both null and the shared empty instance mean nothing was scored, so the refresh is
            // not animated.
            return objectiveScored != null && objectiveScored != ObjectiveScored.empty;
        }

        private void PlayObjectiveSoundEffects(BossBattleProgress progress, float effectDuration)
        {
            audioService.Play(AudioId.BossBattleFlight);
            // Only attack drone items add the hit sound; every animated update gets the flight
            // sound.
            if (progress.objectiveScored != null && progress.objectiveScored.itemType == ItemTypeId.AttackDrone)
            {
                audioService.Play(AudioId.BossBattleHit, CharacterId.Default, -1, effectDuration);
            }
        }

        private void OnGameStarted()
        {
            view.AnimateHealthFillup();
        }
    }
}
