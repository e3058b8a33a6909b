/*
 * Strange signal whose dispatch carries an array of UI root views.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class InitManagedViewsSignal : Signal<IUIRootView[]> { }
}
