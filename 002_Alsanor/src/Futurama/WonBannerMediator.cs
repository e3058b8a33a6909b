/*
 * Mediates the "level won" banner. OnShow plays sounds and shows the view, then schedules HideView
 * after wonBannerVisibleDuration. The view's OUT animation leads to onContinue, which sets
 * _shouldContinue. The slow-update tick then dispatches the continue event once enough time has
 * passed and auto transitions are enabled. RefreshView picks a boss, mini-boss or plain title.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class WonBannerMediator : ManagedMediator<IWonBannerView>
	{
		[Inject]
		public SlowUpdateSignal slowUpdate {get;set;}

		[Inject]
		public DelayedExecutionSignal delayedExecution {get;set;}

		[Inject]
		public ISettings settings {get;set;}

		[Inject]
		public IGame game {get;set;}

		[Inject]
		public ILevelDataProvider levelDataProvider {get;set;}

		[Inject]
		public IWorldConfig worldConfig { get; set; }

		protected override void WireUp()
		{
			view.onContinue += OnContinue;
			view.onClick += HideView;
			slowUpdate.AddListener(OnUpdate);
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onContinue -= OnContinue;
			view.onClick -= HideView;
			slowUpdate.RemoveListener(OnUpdate);
		}

		protected override void OnShow()
		{
			base.OnShow();
			// Cleared here and set again only when the continue event is dispatched, so other code
			// can wait on it.
			game.wonBannerFinished = false;
            audioService.Play(AudioId.WonBannerShow, CharacterId.Default);
			_currentTime = 0;
			view.Show();
			audioService.Play(AudioId.CharacterWon, levelDataProvider.currentLevel.characterId);
			// Hides the banner on its own after the visible duration, even without a click.
			delayedExecution.Dispatch(settings.view.wonBannerVisibleDuration, HideView);
		}

		public override void RefreshView()
		{
			// A boss level in world 3 builds "..._world03". If levelCount is 10 and
			// currentLevelIndex is 4, then 10 > 5, so the mini-boss key is used. Only the world's
			// last level keeps the boss key.
			if(levelDataProvider.currentLevel.hasBoss)
			{
				string key = "ui_boss_wonbanner_title_world" + levelDataProvider.currentWorldIndex.ToString("d2");
				int levelCount = ProgressHelper.LevelCountForWorld(levelDataProvider.currentWorldIndex);

				if(levelCount > (levelDataProvider.currentLevelIndex + 1))
				{
					key = "ui_miniboss_wonbanner_title_world" + levelDataProvider.currentWorldIndex.ToString("d2");
				}

				// Falls back to the generic boss title when no world-specific text exists.
				if(!localizationService.HasKey(key))
				{
					key = "ui_boss_wonbanner_title";
				}
				view.titleText = localizationService.GetText(key);
			}
			else
			{
				view.titleText = localizationService.GetText("ui_wonbanner_title");
			}

			view.Refresh();
		}

		private float _currentTime;

		private bool _shouldContinue;

		public WonBannerMediator(){ }
		private void OnUpdate(float deltaTime)
		{
			_currentTime += deltaTime;

			// All three conditions must hold. The timer restarts in OnShow, so a quick tap still
			// waits out the visible duration.
			if (_shouldContinue &&
				_currentTime > settings.view.wonBannerVisibleDuration &&
				uiFlow.autoTransitionsEnabled) 
			{
				game.wonBannerFinished = true;
				managedViewEvent.Dispatch(_screenId+"!Continue");
				// Cleared after dispatching, so the continue event fires once per continue
				// request.
				_shouldContinue = false;
			}
		}

		private void OnContinue()
		{
			_shouldContinue = true;
		}

		private void HideView()
		{
            audioService.Play(AudioId.WonBannerHide, CharacterId.Default);
			view.Hide();
		}

		/// <summary>
		/// Back button acts like continue, but only while input is accepted.
		/// </summary>
		protected override void OnBackButtonPressed() 
		{
			IfAcceptingInput(OnContinue);
		}
	}
}
