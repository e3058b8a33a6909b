/*
 * View contract that receives a new UnityEngine ScreenOrientation for a background container.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IBackgroundContainerView : IWireableView
	{
		void SetOrientation(ScreenOrientation newOrientation);
	}
}
