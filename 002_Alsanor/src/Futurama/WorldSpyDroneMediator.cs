/*
 * Listens for the world map load and initialises the spy drone view only when the user's level
 * progress equals world 0, level 4.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class WorldSpyDroneMediator : Mediator<IWorldSpyDroneView>
	{
		[Inject] public WorldMapLoadedSignal worldMapLoaded { get; set; }
		[Inject] public IUser user { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			worldMapLoaded.AddListener(InitView);
		}

		public override void OnRemove()
		{
			// The listener is removed before base cleanup so InitView stops firing for a removed
			// mediator.
			worldMapLoaded.RemoveListener(InitView);
			base.OnRemove();
		}

		private void InitView()
		{
			Progress currentLevelProg = user.levelProgress;
			if (currentLevelProg == new Progress { world = 0, level = 4 })
			{
				view.Init();
			}
		}
	}
}
