/*
 * Strange signal handing a BossBattleProgress object to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	
	public class BossBattleProgressUpdatedSignal : Signal<BossBattleProgress>
	{
	}
}
