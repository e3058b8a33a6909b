/*
 * Extends the context view with one notification that the app has started.
 */
using Entitas;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IAppView : IContextView
	{
		void OnAppStarted();
	}
}
