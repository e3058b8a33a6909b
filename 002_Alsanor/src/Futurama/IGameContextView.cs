/*
 * Contract for the game scene view: it exposes the tutorial and background views, creates sub
 * views from prefab ids, returns UI roots by screen type, and drives the banner, camera and pool
 * helpers.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IGameContextView : IContextView
	{
		ITutorialView tutorialView{ get; }
		IMediatableView backgroundView { get; }
		Vector2 position { set; }

		void OnGameStarted();
		IUIRootView GetUIRootView (UIScreenTypeId type);
		IMediatableView CreateSubView (string prefabId);
		void ShowBoostBanner (string text, BoostType type);
		void ShiftCamera (bool shiftCamera);
		void PrewarmPool (Dictionary<string, int> prewarmObjects);
		void TriggerCameraShake(float delay, float duration);
	}
}
