using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Offer to buy extra health in a boss battle, or to continue without it. Its texts are
	/// write-only, so the mediator pushes values in.
	/// </summary>
	public interface IExtraHealthView : IWireableView
	{
		event Action onBuyHealth;
		event Action onContinue;

		/// <summary>
		/// Fill of the health bar, from 0 to 1.
		/// </summary>
		float health { set; }
		string extraHealthTitleText { set; }
		string extraHealthMessageText { set; }
		string extraHealthButtonText { set; }
		string extraHealthButtonPriceText { set; }
		string continueButtonText { set; }
	}
}
