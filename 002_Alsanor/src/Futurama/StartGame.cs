/*
 * Starts a round. It reports tracking and analytics events, saves the user with the last-match
 * time, resets per-round flags, and plays the level character's intro the first time the level is
 * played in the session. It then begins board processing: without a ColorSort pregame boost it
 * starts with a refill, and with one it goes to HandlePostMovePhase4, where the boosts are handled
 * while the mode is Init. GameStartedSignal is dispatched here only when no pregame boost is
 * active.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class StartGame : Command
	{
		[Inject]
		public TrackSignal track { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public GameStartedSignal gameStarted { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public IViralSpread viralSpread { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public HandleRefillingSignal handleRefill { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IPregameBoost preGameBoost { get; set; }

		[Inject]
		public ISession session { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ReactivateMagnetsSignal reactivateMagnets { get; set; }

		[Inject]
		public HandlePostMovePhase4Signal handlePostMovePhase4 { get; set; }

		public override void Execute()
		{
			TrackStartOfRound();

			if (tutorial.hasSteps)
			{
				advanceTutorial.Dispatch();
			}
			user.lastMatchAt = Time.EpochTime();
			var advanceWorld = false;
			saveUser.Dispatch(advanceWorld);
			PlaytestCloud.TrackEvent(new Dictionary<string, string>
			{
				{ "name", "Start" },
				{ "level", levelDataProvider.currentLevelProgress.ToInt().ToString() }
			});
			viralSpread.isSpreading = false;
			round.lastActionType = LastActionType.None;
			round.canReshuffle = true;
			// Marks post-move actions as already done for the starting board; InitMove clears this
			// flag on each swap.
			round.executedPostMoveActions = true;

			// The check runs before AddPlayedLevel, so the intro plays only on the first start of
			// a given world and level pair within the session.
			if (!session.HasPlayedLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex))
			{
				audioService.Play(AudioId.CharacterLevelStart, levelDataProvider.currentLevel.characterId, -1, 0f, 0f);
			}
			session.AddPlayedLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

			if (preGameBoost.activatedBoosts.Count <= 0)
			{
				gameStarted.Dispatch();
			}

			reactivateMagnets.Dispatch();

			if (!preGameBoost.activatedBoosts.Contains(BoostType.ColorSort))
			{
				handleRefill.Dispatch();
			}
			else
			{
				handlePostMovePhase4.Dispatch();
			}

			// Asserts that the injected level and the provider's current level have the same name.
			Log.Assert(level.name == levelDataProvider.currentLevel.name, "GAME CONTEXT level AND levelDataProvider.currentLevel ARE OUT OF SYNC!", "");
		}

		/// <summary>
		/// The funnel visit code is the level number times 100, and the page type includes the
		/// number. Level 12 gives 1200 and "level_12_start".
		/// </summary>
		private void TrackStartOfRound()
		{
			track.Dispatch(TrackingCallId.StartOfRound);
			int currentLevelNumber = levelDataProvider.currentLevelProgress.ToInt();
			int visitCode = currentLevelNumber * 100;
			string pageType = "level_" + currentLevelNumber + "_start";
			trackFunnel.Dispatch(visitCode, pageType);
		}
	}
}
