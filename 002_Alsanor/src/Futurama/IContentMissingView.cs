/*
 * Prompt for missing content that raises download, mobile download, update-app, offline and close
 * events. It takes ten button and info texts, a busy flag for the offline button, and a button
 * state from a ContentMissingPrompt value.
 */
namespace Alsanor.Futurama
{
	public interface IContentMissingView : IWireableView
	{
		event System.Action onDownload;
		event System.Action onClose;
		event System.Action onDownloadMobile;
		event System.Action onUpdateApp;
		event System.Action onOffline;

		string titleText { set; }
		string infoText { set; }
		string statusText { set; }
		string downloadButtonText { set; }
		string remindMeButtonText { set; }
		string alwaysButtonText { set; }
		string wifiOnlyButtonText { set; }
		string updateAppButtonText { set; }
		string offlineButtonText { set; }
		string yesButtonText { set; }

		/// <summary>
		/// Only the offline button exposes a busy flag.
		/// </summary>
		bool offlineButtonBusy { set; }

		void SetButtonState(ShouldShowContentMissing.ContentMissingPrompt _state);
	}
}
