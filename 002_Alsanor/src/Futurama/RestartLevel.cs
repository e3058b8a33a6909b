/*
 * Restarts the current level behind the loading screen. The command is retained until the loading
 * callback runs. The callback removes the game, sends the screen-specific "!RestartCleanup" event
 * before "!Restart", and then releases the command.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class RestartLevel : Command
	{
		[Inject] public string screenId { get; set; }
		[Inject] public RemoveGameSignal removeGame { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public ILoadingScreenService loadingScreenService { get; set; }

		public override void Execute()
		{
			Retain();
			loadingScreenService.StartLoading(() =>
			{
				removeGame.Dispatch();
				managedViewEvent.Dispatch(screenId + "!RestartCleanup");
				managedViewEvent.Dispatch("!Restart");

				Release();
			});
		}
	}
}
