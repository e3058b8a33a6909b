/*
 * Signal taking a ReturnValue<bool>; the parameterless Dispatch supplies a fresh one.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class RefreshUserSignal : Signal<ReturnValue<bool>>
	{
		public void Dispatch()
		{
			Dispatch(new ReturnValue<bool>());
		}
	}
}
