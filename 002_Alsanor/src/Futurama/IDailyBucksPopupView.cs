/*
 * Daily bucks offer popup that raises close and buy events and takes texts and free-items
 * visibility.
 */
namespace Alsanor.Futurama
{

	public interface IDailyBucksPopupView : IWireableView
	{
		event System.Action onClose;
		event System.Action onBuy;

		string titleText { set; }
		string description1Text { set; }
		string description2Text { set; }
		string description3Text { set; }
		string badgeText { set; }
		string priceText { set; }

		void SetFreeItemsVisible (bool visible);
	}
}
