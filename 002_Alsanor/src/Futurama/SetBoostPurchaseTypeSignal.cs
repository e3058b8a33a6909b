/*
 * Strange signal sending one BoostType value to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class SetBoostPurchaseTypeSignal : Signal<BoostType>
	{ }
}
