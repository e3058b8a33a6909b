/*
 * When a level is won, this command reports a tracking event, records the score, dispatches the
 * win, boost and hint signals, enters the wait phase and retains itself. On each slow update it
 * asks listeners whether to hold back the last hurrah; once none asks or the wait passes the cap,
 * it shows the win view and starts the last hurrah 1.8 seconds later.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama {
	public class HandleWin : HandleScreenFlow {
		#region Injection

		[Inject]
		public StartLastHurrahSignal startLastHurrah { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public ShouldDelayLastHurrahSignal shouldDelayLastHurrah { get; set; }

		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		[Inject]
		public IGamePhases gamePhases { get; set; }

		[Inject]
		public DeductPregameBoostsSignal deductPregameBoosts { get; set; }

		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ResetHintSignal resetHint { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		#endregion

		#region Constants

		/// <summary>
		/// Cap in seconds on how long listeners may hold back the last hurrah.
		/// </summary>
		private const float MAX_DELAY_TIME = 3.0f;// This time has to include time from delay beeing recalulated

		#endregion

		#region Variables

		private float _currentDelay;

		#endregion

		#region Signals

		[Inject]
		public GameWonSignal gameWon { get; set; }

		#endregion

		public override void Execute ()
		{
			var parameters = new Dictionary<string, string> {
				{ "name", "Won" },
				{ "level", levelDataProvider.currentLevelProgress.ToInt().ToString() },
				{ "score", lastRoundStatistics.score.ToString() },
				{ "movesLeft", (levelDataProvider.currentLevel.maxMoves - lastRoundStatistics.moves).ToString() }
			};
			PlaytestCloud.TrackEvent(parameters);

			lastRoundStatistics.scoreWithoutLastHurrah = lastRoundStatistics.score;
			lastRoundStatistics.scoreWithoutLastHurrah = lastRoundStatistics.score;
			gameWon.Dispatch();
			deductPregameBoosts.Dispatch ();
			resetHint.Dispatch ();
			_currentDelay = 0.0f;
			slowUpdate.AddListener (OnSlowUpdate);

			phases.Enter (PhaseType.WaitToStartLastHurrah);
			// Paired with the Release in StartLastHurrah, so the command stays alive across the
			// delays.
			Retain();
		}

		private void OnSlowUpdate(float delta){
			_currentDelay += delta;

			ReturnValue<bool> returnValue = new ReturnValue<bool> ();
			// Starts false, so if no listener sets it, the command continues on the first update.
			returnValue.value = false;
			shouldDelayLastHurrah.Dispatch (returnValue);
			// With updates of 0.5 seconds, the seventh brings the delay to 3.5, which passes the
			// cap.
			if(returnValue.value == false || _currentDelay > MAX_DELAY_TIME) {
				// Removed before continuing so Continue runs once.
				slowUpdate.RemoveListener (OnSlowUpdate);
				Continue ();
			}
		}

		
		private void Continue(){
			managedViewEvent.Dispatch ("Game!Won");
			delayedExecution.Dispatch(1.8f, StartLastHurrah);
		}
		
		private void StartLastHurrah(){
			companion.LevelWin ();
			startLastHurrah.Dispatch ();
			Release ();
		}
		
	}
}
