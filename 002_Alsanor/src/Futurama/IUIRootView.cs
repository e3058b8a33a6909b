/*
 * Root view contract with a screen type, sub-view creation by prefab id, and a map of attached
 * prefabs keyed by string.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IUIRootView
	{
        UIScreenTypeId rootType { get; }

        IMediatableView CreateSubView(string prefabId);

        IDictionary<string, IMediatableView> attachedPrefabs { get; }
	}
}
