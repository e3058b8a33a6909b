/*
 * Starts a loaded game: it sets the frame rate, marks the game loaded, dispatches the board, view
 * mediation, touch and viral-spreading signals, resets tutorial and round statistics, enters the
 * initial render phase and dispatches GameLoadedSignal last.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	using Alsanor.Strange.Mediators;

	public class InitGame : Command
	{
		[Inject]
		public IContextView view { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public MediateViewSignal mediateView { get; set; }
		[Inject]
		public IGamePhases phases { get; set; }
		[Inject]
		public AddTouchesSignal addTouches { get; set; }
		[Inject]
		public CheckForViralSpreadingSignal checkForViralSpreading { get; set; }
		[Inject]
		public ITutorial tutorial { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public GameLoadedSignal gameLoaded { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public IGame game { get; set; }
		[Inject]
		public ShowBoardSignal showBoard { get; set; }
		[Inject]
		public IEvents events { get; set; }
		[Inject]
		public IPregameBoost pregameBoosts { get; set; }

		public override void Execute()
		{
			// 60 frames per second normally, 30 in low power mode; set again just before the
			// loaded signal.
			view.SetTargetFrameRate(!user.hasLowPowerMode ? 60 : 30);
			game.loaded = true;
			showBoard.Dispatch();
			mediateView.Dispatch(view);
			addTouches.Dispatch();
			checkForViralSpreading.Dispatch();
			tutorial.Reset();
			lastRoundStatistics.Reset();
			phases.Enter(PhaseType.RenderInitialBoard);
			// The Rainbow Days boost is added only while that event is active and the tutorial has
			// no steps.
			if (events.currentEventType == EventTypeId.RainbowDays && !tutorial.hasSteps) {
				pregameBoosts.activatedBoosts.Add(BoostType.RainbowDaysEvent);
			}
			view.SetTargetFrameRate(!user.hasLowPowerMode ? 60 : 30);
			gameLoaded.Dispatch();
		}
	}
}
