/*
 * Drives the objectives banner. On show it fills the view with either boss info or the level's
 * objectives, marks the game as starting, shows the board and starts a timer on the slow update
 * signal. The banner hides after a configured duration or on a click, but only once the game is
 * loaded. The view's continue event then dispatches "!Continue" and starts the game.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class ObjectivesBannerMediator : ManagedMediator<IObjectivesBannerView>
	{
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public LevelToObjectivesSignal levelToObjectives { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IGame game { get; set; }

		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		[Inject]
		public StartGameSignal startGame { get; set; }

		[Inject]
		public ShowBoardSignal showBoard { get; set; }

		private bool _isHidable = false;
		private float _timeSinceShow;

		protected override void WireUp()
		{
			view.onContinue += Continue;
			view.onClick += OnClick;
		}

		protected override void TearDown()
		{
			view.onClick -= OnClick;
			view.onContinue -= Continue;
		}

		protected override void OnShow()
		{
			base.OnShow();
			audioService.Play(AudioId.ObjectiveBannerShow);

			InitObjectiveList();
			view.Refresh();
			game.starting = true;
			showBoard.Dispatch();
            _timeSinceShow = 0f;
            slowUpdate.AddListener(OnUpdate);    
        }

        private void InitObjectiveList()
		{
			var currentLevel = levelDataProvider.currentLevel;

			if(currentLevel.hasBoss)
			{
				string bossCharacterName = currentLevel.bossBattle.bossCharacter.ToString().ToLower();
				string title = localizationService.GetText("objective_boss");
				string bossCharacterTranslation = localizationService.GetText("character_" + bossCharacterName);

				view.SetBossCharacter(bossCharacterName, bossCharacterTranslation, title);
			}
			else
			{
				List<ObjectiveProgress> objectives = new List<ObjectiveProgress>();
				ReturnValue<string> description = new ReturnValue<string>();

				// The empty list and ReturnValue go into the signal and are read back right after
				// it, so the view gets whatever its handlers put in them.
				levelToObjectives.Dispatch(currentLevel, objectives, description);

				view.SetObjectives(objectives, description.value);
			}
		}

		protected void OnUpdate(float deltaTime)
		{
			_timeSinceShow += deltaTime;

			// Both conditions are needed: if the duration passes before the game has loaded, the
			// banner stays up until a later tick or a click after loading.
			if (_timeSinceShow > settings.view.objectivesBannerVisibleDuration && game.loaded)
			{
				HideBanner();
			}
		}

		private void OnClick()
        {
			if (game.loaded)
			{
				HideBanner();
			}
		}

		private void HideBanner()
		{
			audioService.Play(AudioId.ObjectiveBannerHide);
			view.Hide();
			// Removing the listener stops the timer once the banner starts hiding.
			slowUpdate.RemoveListener(OnUpdate);
		}

		private void Continue()
		{
			_isHidable = true;
			Hide();
		}

		private void Hide()
		{
			if (_isHidable)
			{
				_isHidable = false;
				managedViewEvent.Dispatch("!Continue");
				startGame.Dispatch();
			}
		}
	}
}
