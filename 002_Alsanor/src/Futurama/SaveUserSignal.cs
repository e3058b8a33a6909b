using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{

	/// <summary>
	/// Save user signal will save the user data. If the param is set true the tracking save will be done also.
	/// </summary>
	public class SaveUserSignal : Signal<bool>
	{}
}
