/*
 * Readies the round for player input. It moves the first run out of Init, advances the tutorial on
 * later runs, and takes the companion out of its idle or lost state. It then prepares a hint and
 * re-arms dropping, climbing, climber spawning and warping.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class InitInput : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ICompanion companion { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public PrepareHintSignal prepareHint { get; set; }

		[Inject]
		public IDropping dropping { get; set; }

		[Inject]
		public IClimber climber { get; set; }

		[Inject]
		public IWarpField warpField { get; set; }

		public override void Execute()
		{
			// Tutorial advancing is skipped only on the run that switches Init to Running.
			if (round.gameMode == GameMode.Init)
			{
				round.gameMode = GameMode.Running;
			}
			else
			{
				advanceTutorial.Dispatch();
			}
			if (companion.state == CompanionState.None)
			{
				companion.state = CompanionState.Charging;
			}
			else if (companion.state == CompanionState.Lose)
			{
				// A companion in Lose is resumed with extra moves rather than reset to Charging.
				companion.ResumeWithExtraMoves();
			}
			prepareHint.Dispatch();
			dropping.shouldSpawn = true;
			climber.shouldClimb = true;
			climber.shouldSpawn = true;
			warpField.shouldWarp = true;
		}
	}
}
