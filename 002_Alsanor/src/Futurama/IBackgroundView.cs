/*
 * Background view that picks a background by world index, sets a cover alpha, toggles an animation
 * and signals when loading ends.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IBackgroundView : Alsanor.Strange.Mediators.IMediatableView
	{
		event System.Action onLoadingBackgroundFinished;
		void SetBackground(int worldIndex);
		void SetCoverAlpha(float alpha);
		void SetLastHurrahBackgroundAnimation(bool active);
	}
}
