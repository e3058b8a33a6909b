/*
 * Registers the injected root views with the UI flow and prepares every screen that is neither
 * recreated nor lazily created. Each such screen reuses a prefab already attached to a root under
 * its prefab id, otherwise a sub-view is created on the root of the screen's type. Either way the
 * view is then dispatched for mediation. Recreate and lazy screens are left for
 * HandleManagedViewEvent to create on demand.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class InitManagedViews : Command
	{
		public InitManagedViews()
		{
		}
		[Inject]
		public IUIRootView[] uiRootViews { get; set; }
		
		[Inject]
		public IUIFlow uiFlow { get; set; }

		[Inject]
		public MediateViewSignal mediateViewSignal{ get; set; }

		override public void Execute()
		{
			// Stored first so the GetRootView calls below can find these roots.
			uiFlow.uiRootViews = uiRootViews;

			Dictionary<string, IMediatableView> attached = new Dictionary<string, IMediatableView>();
			foreach(IUIRootView view in uiRootViews)
			{
				foreach(KeyValuePair<string,IMediatableView> kp in view.attachedPrefabs)
				{
					if(!attached.ContainsKey(kp.Key))
					{
						attached[kp.Key] = kp.Value;
					}
					else
					{
						Log.Warning ("UI : IGNORING DUPLICATED ATTACHED PREFAB " + kp.Key, string.Empty);
					}
				}
			}

			foreach (KeyValuePair<string, UIScreen> pair in uiFlow.screens)
			{
				UIScreen screen = pair.Value;

				if (!screen.recreate && !screen.lazyInstantiate)
				{
					IMediatableView targetView = null;

					if (attached.ContainsKey(screen.prefabId))
					{
						Log.Info ("UI : FOUND SCREEN " + pair.Key + " (" + screen.prefabId + ":" + screen.type + ")");
						
						targetView = attached[screen.prefabId];
						targetView.viewId = screen.prefabId;
					}
					else
					{
						IUIRootView root = uiFlow.GetRootView(screen.type);
						if (root != null)
						{
							Log.Info ("UI : CREATING SCREEN " + pair.Key + " (" + screen.prefabId + ":" + screen.type + ")");
							
							targetView = uiFlow.GetRootView(screen.type).CreateSubView (screen.prefabId);						
						}
						else
						{
							Log.Error ("UI : COULD NOT FIND UIROOT OF TYPE " + screen.type + " REQUIRED BY " + screen.prefabId, string.Empty);
						}
					}
					
					if (targetView != null)
					{
						mediateViewSignal.Dispatch(targetView);
					}
				}
			}
		}
	}
}
