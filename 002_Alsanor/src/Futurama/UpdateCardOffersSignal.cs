/*
 * Parameterless Strange signal; listeners are called with no data.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{	
	public class UpdateCardOffersSignal : Signal
	{}
}
