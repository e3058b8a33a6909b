/*
 * Parameterless Strange signal whose dispatch carries no values.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{	
	public class UpdateEventsSignal : Signal
	{}
}
