/*
 * Base for commands that enter a game phase and can also ask the view layer to play a screen
 * transition.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public abstract class HandleScreenFlow : Command
	{
		public const string GAME_SCREEN_ID = "Game";

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		/// <summary>
		/// The phase is always entered. The view event goes out only when both ids are non-null,
		/// formatted as id!transition; for example, GAME_SCREEN_ID with "Open" gives "Game!Open".
		/// </summary>
		protected void SwitchToPhase(PhaseType type, string screenId, string transitionId)
		{
			phases.Enter(type);
			if (screenId != null && transitionId != null)
			{
				managedViewEvent.Dispatch(screenId + "!" + transitionId);
			}
		}
	}
}
