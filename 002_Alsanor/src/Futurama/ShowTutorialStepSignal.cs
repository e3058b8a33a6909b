/*
 * StrangeIoC signal that carries a single TutorialViewData value to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ShowTutorialStepSignal : Signal<TutorialViewData>
	{
	}
}
