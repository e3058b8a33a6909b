/*
 * Strange signal carrying one int amount to each listener on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{

	public class AddMovesSignal : Signal<int>
	{}
}
