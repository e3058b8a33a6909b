/*
 * Continue prompt with buy-continue and continue events and set-only texts.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IClimberContinueView : IWireableView
	{
		event Action onBuyContinue;
		event Action onContinue;

		string titleText { set; }
		string callToActionText { set; }
		string buttonBuyContinueText { set; }
		string buttonBuyContinuePriceText { set; }
		string buttonContinueText { set; }
	}
}
