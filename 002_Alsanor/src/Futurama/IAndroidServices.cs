/*
 * Exposes a settable strange Signal through which back-button presses reach listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public interface IAndroidServices
	{
		Signal onBackButtonPressed { get; set; }
	}
}
