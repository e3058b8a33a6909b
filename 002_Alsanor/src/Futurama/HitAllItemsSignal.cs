using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Payload: the item the hit spreads out from, or null to spread out from index 0.
	/// </summary>
	public class HitAllItemsSignal : Signal<Entity>
	{}
}
