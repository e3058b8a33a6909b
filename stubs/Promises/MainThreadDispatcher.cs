// Stand-in for the Promises library: its main-thread dispatcher, which is the game's own Alsanor.Promises one.
namespace Promises
{
	public static class MainThreadDispatcher
	{
		/// <summary>
		/// Puts the one dispatcher into the scene: the one Alsanor.Promises.MainThreadDispatcher.Dispatch feeds.
		/// </summary>
		public static void Init()
		{
			Alsanor.Promises.MainThreadDispatcher.Init();
		}
	}
}
