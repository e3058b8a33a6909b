using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gets the content missing state.
	/// </summary>
	public class GetContentMissingSignal : Signal<int, ReturnValue<GetContentMissing.State>>
	{
	}
}
