/*
 * Contract for the game-finished popup: four write-only texts and one continue event.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IGameFinishedView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
	{
		event Action onContinue;
		string titleText { set; }
		string buttonText { set; }
		string captionText { set; }
		string galleryUnlockText{ set; }
	}
}
