/*
 * Popup after the bucks tutorial, with a close event and six set-only texts.
 */
namespace Alsanor.Futurama
{
	public interface IBucksTutorialSuccessView : IWireableView
	{
		event System.Action onClose;

		string titleText { set; }
		string infoText { set; }
		string rememberText { set; }
		string continueText { set; }
		string bucksText { set; }
		string currencyText { set; }
	}
}
