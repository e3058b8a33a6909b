/*
 * Connects the in-game HUD view to game signals. WireUp subscribes to the signals and the view
 * events, then runs Init, which counts the cascade reward texts available for the level's
 * character. TearDown removes the same handlers. RefreshView sets up the view from the current
 * level and, on non-boss levels, pulls the starting moves, score and objectives through
 * InitGameUISignal. Later signal handlers push animated updates. Game messages resolve localized
 * text and an optional voice line, and view events map to sounds and to pausing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	public class GameHUDMediator : ManagedMediator<IGameHUDView>
	{
		/// <summary>
		/// Caps how many variation keys Init probes, so the loop ends even if keys keep existing.
		/// </summary>
		private const int CASCARDE_REWARD_VARIATION_MAX = 100;

		/// <summary>
		/// Count of consecutive cascade reward keys for the current character, numbered from 1.
		/// Init sets it, and it bounds the random pick in OnShowGameMessage.
		/// </summary>
		private int _cascadeRewardPoolSize;

		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public PauseGameSignal pauseGame { get; set; }
		[Inject]
		public GameWonSignal gameWon { get; set; }
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		[Inject]
		public MovesUpdatedSignal movesUpdated { get; set; }
		[Inject]
		public ScoreUpdatedSignal scoreUpdated { get; set; }
		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdated { get; set; }
		[Inject]
		public ObjectiveItemScoredSignal objectiveItemScored { get; set; }
		[Inject]
		public ShowGameMessageSignal showGameMessage { get; set; }
		[Inject]
		public InitGameUISignal initGameUI { get; set; }

		[Inject]
		public ShouldDelayLastHurrahSignal shouldDelayLastHurrah { get; set; }

		[Inject]
		public IGame game { get; set; }

		[Inject]
		public IEvents events { get; set; }

		protected override void WireUp()
		{
			movesUpdated.AddListener(OnMovesUpdated);
			scoreUpdated.AddListener(OnScoreUpdated);
			objectiveProgressUpdated.AddListener(OnObjectiveProgressUpdated);
			objectiveItemScored.AddListener(OnObjectiveItemScored);
			showGameMessage.AddListener(OnShowGameMessage);
			shouldDelayLastHurrah.AddListener(OnShouldDelayLastHurrah);
			gameWon.AddListener(OnGameWon);
			view.onPause += OnPause;
			view.onObjectiveFlyUpBegin += OnObjectiveFlyUpBegin;
			view.onObjectiveFlyUpEnd += OnObjectiveFlyUpEnd;
			view.onObjectiveCompleted += OnObjectiveCompleted;
			view.onStarReached += OnStarReached;

			// Runs after the subscriptions and reads levelDataProvider.currentLevel, so level data
			// must be present at this point.
			Init();
		}

		protected override void TearDown()
		{
			movesUpdated.RemoveListener(OnMovesUpdated);
			scoreUpdated.RemoveListener(OnScoreUpdated);
			objectiveProgressUpdated.RemoveListener(OnObjectiveProgressUpdated);
			objectiveItemScored.RemoveListener(OnObjectiveItemScored);
			showGameMessage.RemoveListener(OnShowGameMessage);
			shouldDelayLastHurrah.RemoveListener(OnShouldDelayLastHurrah);
			gameWon.RemoveListener(OnGameWon);
			view.onPause -= OnPause;
			view.onObjectiveFlyUpBegin -= OnObjectiveFlyUpBegin;
			view.onObjectiveFlyUpEnd -= OnObjectiveFlyUpEnd;
			view.onObjectiveCompleted -= OnObjectiveCompleted;
			view.onStarReached -= OnStarReached;
		}

		protected override void OnBackButtonPressed()
		{
			// The back button pauses only until the won banner has finished, and only while
			// IfAcceptingInput allows it.
			if (!game.wonBannerFinished)
			{
				IfAcceptingInput(OnPause);
			}
		}

		//the regular init is called to early and there is no level() data available
		private void Init()
		{
			string poolKey = string.Empty;
			_cascadeRewardPoolSize = -1;
			CharacterId id = levelDataProvider.currentLevel.characterId;
			//uses the localization loca key to iterate pool size
			do
			{
				// Example: keys _1 and _2 exist and _3 does not. The size goes 0 (probing _1),
				// then 1 (probing _2), then 2 (probing _3, which is missing), so the pool size
				// ends at 2. With no keys it ends at 0, and at most it reaches 100.
				_cascadeRewardPoolSize++;
				poolKey = "ui_cascadereward_" + id.ToString().ToLower() + "_" + (_cascadeRewardPoolSize + 1);
			}
			while (localizationService.HasKey (poolKey) && _cascadeRewardPoolSize < CASCARDE_REWARD_VARIATION_MAX);
		}

		private void OnGameWon()
		{
			view.SetPauseButtonActive(false);
		}

		private void OnShowGameMessage(GameMessageType type, int messageLevel)
		{
			string msg = string.Empty;
			CharacterId id = levelDataProvider.currentLevel.characterId;
			switch (type)
			{
				case GameMessageType.Hint:
					msg = localizationService.GetText("hint_match_correct_amount", settings.comboMinLength);
					break;
				case GameMessageType.Reshuffle:
					msg = localizationService.GetText("ui_reshuffle_message");
					break;
				case GameMessageType.Cascade:
				    // The index is used plus one to match the 1-based key numbering. If the
				    // character lacks that key, the Default character's key with the same number
				    // is used.
				    int randomIndex = SeededRandom.NextInt(_cascadeRewardPoolSize);
				    string rewardKey = "ui_cascadereward_" + id.ToString().ToLower() + "_" + (randomIndex + 1);
					if (!localizationService.HasKey(rewardKey))
					{
						rewardKey = "ui_cascadereward_" + CharacterId.Default.ToString().ToLower() + "_" + (randomIndex + 1);
					}
					msg = localizationService.GetText(rewardKey);
					
					//check if charcter has coresponding voice for this
					if (randomIndex < audioService.GetVariationCount(AudioId.CharacterCascadeReward, id))
					{
						audioService.Play(AudioId.CharacterCascadeReward, id, variation: randomIndex);
					}
					break;

				case GameMessageType.Companion:
					var companionId = id.ToString().ToLower();
					// Cuts the lower-cased id at the first "world", so an id such as "abcworld2"
					// gives "abc".
					companionId = companionId.Split(new[] { "world" }, StringSplitOptions.None)[0];
					var key = "ui_companion_charged_" + companionId;
					if (!localizationService.HasKey(key))
					{
						key = "ui_companion_charged_" + CharacterId.Default.ToString().ToLower();
					}
					msg = localizationService.GetText(key);
					// The text is shown at any level, and the ready voice plays only when
					// messageLevel is above zero.
					if (messageLevel > 0)
					{
						audioService.Play(AudioId.CharacterReadyToUse, id);
					}
					break;
			}

			// A message type with no case above is shown with an empty string.
			view.ShowGameMessage(msg, type);
		}

		public override void RefreshView()
		{
			view.movesText = localizationService.GetText("ui_gamehud_moves");
			string thousandsSeparator = localizationService.GetText("thousands_separator");

			ILevel level = levelDataProvider.currentLevel;
			// Levels with fewer than three thresholds fall back to the fixed 1000, 2000 and 3000.
			IList<int> starThresholds = (level.starThresholds != null && level.starThresholds.Count >= 3)
				? level.starThresholds
				: new [] { 1000, 2000, 3000 };

			// The last argument turns on the event look when the current event is ExtraMoves.
			view.Init(level.hasBoss, starThresholds, thousandsSeparator, events.currentEventType == EventTypeId.ExtraMoves);
			view.SetPauseButtonActive(!game.wonBannerFinished);

			// Boss levels skip the initial pull of moves, score and objectives.
			if (!level.hasBoss)
			{
				InitGameHUD();
			}
		}

		private void InitGameHUD()
		{
			// The value is read right after Dispatch, so listeners must fill it during the call.
			// The empty objective list keeps UpdateObjectiveProgress working if none do.
			var viewDataRet = new ReturnValue<GameUIData>();
			viewDataRet.value = new GameUIData { objectiveProgress = new List<ObjectiveProgress>() };
			initGameUI.Dispatch(viewDataRet);
			// Starting values are shown without animation and without the moves warning.
			UpdateMoves(viewDataRet.value.moves, false, false);
			UpdateScore(viewDataRet.value.score, false);
			UpdateObjectiveProgress(viewDataRet.value.objectiveProgress, false);
		}

		protected override void OnOrientationChanged(ScreenOrientation newOrientation)
		{
			base.OnOrientationChanged(newOrientation);

			// Re-applies the layout only while the view is active or in the background.
			if (_viewState == UIFlow.ViewState.Active || _viewState == UIFlow.ViewState.Background)
			{
				RefreshView();
			}
		}

		private void OnPause()
		{
			pauseGame.Dispatch();
			// Tells the managed view flow about the pause, using the screen id with "!Pause"
			// appended.
			managedViewEvent.Dispatch(_screenId + "!Pause");
		}

		private void OnMovesUpdated(int movesLeft, bool isWarning)
		{
			UpdateMoves(movesLeft, isWarning, true);
		}

		private void UpdateMoves(int movesLeft, bool isWarning, bool animated)
		{
			// A negative move count is shown as the infinity sign.
			string movesLabelString = movesLeft >= 0 ? movesLeft.ToString() : "∞";
			view.RefreshMoves(movesLabelString, isWarning, animated);
		}

		private void OnScoreUpdated(int score)
		{
			UpdateScore(score, true);
		}

		private void UpdateScore(int score, bool animated)
		{
			view.RefreshScore(score, animated);
		}

		private void OnObjectiveProgressUpdated(List<ObjectiveProgress> objectiveProgress)
		{
			UpdateObjectiveProgress(objectiveProgress, true);
		}

		private void UpdateObjectiveProgress(List<ObjectiveProgress> objectiveProgress, bool animated)
		{
			foreach (var progress in objectiveProgress)
			{
				// Writes displayText onto the passed progress objects. For example, target 10 with
				// 7 collected gives "3", and reaching the target gives an empty label.
				var remaining = progress.target - progress.collected;
				progress.displayText = remaining <= 0 ? string.Empty : remaining.ToString();
			}

			view.RefreshObjectiveProgress(objectiveProgress, animated);
		}

		private void OnObjectiveItemScored(ObjectiveScored objectiveScored)
		{
			// Boss levels do not show scored-item fly-ups.
			if (!levelDataProvider.currentLevel.hasBoss)
			{
				view.ObjectiveItemScored(objectiveScored);
			}
		}

		private void OnShouldDelayLastHurrah(ReturnValue<bool> shouldDelay)
		{
			// Answers with whether view animations are still running, which sets the ReturnValue.
			shouldDelay.value = view.animationsActive;
		}

		private void OnObjectiveFlyUpEnd()
		{
			audioService.Play(AudioId.ObjectiveFlyUpEnd);
		}

		private void OnObjectiveFlyUpBegin()
		{
			audioService.Play(AudioId.ObjectiveFlyUpBegin);
		}

		private void OnObjectiveCompleted()
		{
			audioService.Play(AudioId.ObjectiveComplete);
		}

		private void OnStarReached(int starReached)
		{
			// The star number selects the sound variation.
			audioService.Play(AudioId.ScoreStarReached, variation: starReached);
		}


	}
}
