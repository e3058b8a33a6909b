/*
 * Forwards Init to the first WorldMapSpyDroneController found in the scene and does nothing if
 * none exists.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class WorldSpyDroneView : MediatableView, IWorldSpyDroneView
	{
		public override void Init()
		{
			var validation = (WorldMapSpyDroneController)FindObjectOfType(typeof(WorldMapSpyDroneController));
			if (validation != null)
			{
				validation.Init();
			}
		}
	}
}
