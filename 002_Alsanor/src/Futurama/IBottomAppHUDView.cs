/*
 * Bottom HUD view that raises button events and takes state for the twitcher counter and ad spin,
 * timed offer and event, collections, ship selector, send requests and hard mode.
 */
namespace Alsanor.Futurama
{
	public interface IBottomAppHUDView : IWireableView
	{
		/// <summary>
		/// Nine parameterless events, so handlers get no data and must read any state they need
		/// themselves.
		/// </summary>
		event System.Action onStoryBookPressed;
		event System.Action onTwitcherButtonClick;
		event System.Action onAdSpinButtonClick;
		event System.Action onOffer;
		event System.Action onEventInfo;
		event System.Action onCollections;
		event System.Action onShipSelector;
		event System.Action onSendRequests;
		event System.Action onHardMode;

		void SetTwitcherVisibility(bool enabled);
		void SetTwitcherCounter(int newValue);
		void SetAdSpinState(GetAdSpinStatus.Status state, bool eventActive);
		void SetAdSpinVisibility(bool b);
		void SetAdSpinText(string text);
		void SetOffer(bool available, string offerType, string offerTimer);
		void SetEvent(bool available, string eventType, string eventTimer);
		void SetCollectionVisibility(bool visible, bool alertVisible);
		void SetShipSelectorVisiblility(bool visible);
		void SetsendRequestVisibility(bool visible);
		/// <summary>
		/// Takes two texts plus visibility and a switch flag in one call.
		/// </summary>
		void SetHardMode(string goToText, string text, bool visible, bool switchToHardMode);
		string offerText { set; }
		string eventText { set; }
	}
}
