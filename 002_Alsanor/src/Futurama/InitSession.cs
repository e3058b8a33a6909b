/*
 * Sends users who have not played to the first-session command. For other users it picks the world
 * to load and shows feedback if a support notification arrived.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class InitSession : Command
	{
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public CheckWorldAssetAvailableSignal worldContentAvailable { get; set; }
		[Inject] public InitFirstSessionSignal initFirstSession { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IHelpshiftService helpshiftService { get; set; }

		public override void Execute()
		{
			if (user.hasPlayed)
			{
				InitNormalSession();
			}
			else
			{
				initFirstSession.Dispatch();
			}
		}

		private void InitNormalSession()
		{
			// Starts from the highest reached world, clamped to the last world, and moves to the
			// next world when the next level is past that world's level table. It steps back one
			// world if the target doesn't exist, isn't released or isn't active, then clamps at 0.
			// For example, with 3 worlds and world 1 fully played, world 2 is loaded if it is
			// released and active, otherwise world 1.
			var world = Math.Min(levelDataProvider.worlds.Count - 1, user.highestWorldIndex);
			var nextLevel = user.highestLevelIndex + 1;

			if (world >= 0 && nextLevel >= levelDataProvider.GetLevelIndexTable(levelDataProvider.worlds[world]).Count)
			{
				world++;
			}

			if (world >= levelDataProvider.worlds.Count || !settings.releaseDates.HasReleaseDatePassed(new Progress { world = world, level = 0 }) || !worldConfig.worlds[world].isActive)
			{
				world--;
			}

			world = Math.Max(0, world);

			setWorldAndLoadAsync.Dispatch(world, SetWorldAndLoadAsync.Context.Initial);

			if (helpshiftService.receivedNotification)
			{
				helpshiftService.receivedNotification = false;
				helpshiftService.ShowFeedback();
			}
		}
	}
}
