/*
 * Card details popup that raises close, add-cards and left/right events, sets up a card by index
 * and animates a swap in an int direction.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface ICardDetailsView : IWireableView
	{
		event System.Action onClose;
		event System.Action onAddCards;
		event System.Action onGoLeft;
		event System.Action onGoRight;

		string titleText { set; }
		string buttonLabelText { set; }

		void SetupCard(int index, CardView.ViewData viewData);

		void AnimateSwap(int direction);
	}
}
