/*
 * Controls the loading screen: start and finish loading with optional callbacks and a delay, plus
 * named blocking ids that callers register and release.
 */
using UnityEngine;
using System;

namespace Alsanor.Futurama
{
	public interface ILoadingScreenService
	{
		LoadingScreenActivatedSignal onLoadingScreenActivated { set; }
		IUITransitionState uiTransitionState { set; }

		void StartLoading(Action callback);
		void StartLoading();
		void FinishLoading (Action callback, float delay = 0);
		void FinishLoading();

		void RegisterBlockingId (string id);
		void ReleaseBlockingId (string id);
	}
}
