/*
 * Popup view that raises close and button events and accepts its texts and close-button
 * visibility.
 */
namespace Alsanor.Futurama
{
	public interface IAnnouncementView : IWireableView
	{
		event System.Action onClose;
		event System.Action onButton;

		string titleText { set; }
		string desriptionText { set; }
		string buttonText { set; }
		bool showCloseButton { set; }
	}
}
