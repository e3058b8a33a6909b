/*
 * Strange signal with one float; BackgroundMediator forwards it to SetCoverAlpha.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{	
	public class SetBackgroundCoverAlphaSignal : Signal<float>
	{}
}
