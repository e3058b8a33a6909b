/*
 * Component holding another entity as its handover target.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HandOverSubView : FuturamaComponent
	{
		public HandOverSubView() {}

		public Entity handOverTarget;
	}
}
