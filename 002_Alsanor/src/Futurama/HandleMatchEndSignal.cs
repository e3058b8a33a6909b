/*
 * Strange signal dispatching a match result and an int score.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class HandleMatchEndSignal : Signal<LastRoundStatistics.Result, int> { }
}
