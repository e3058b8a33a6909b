using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Inbox list. The selection event passes a list of strings together with one string.
	/// </summary>
	public interface IInboxView : IMediatableView
	{
		event System.Action<List<string>, string> onItemSelected;
		string titleText { set; }

		/// <summary>
		/// Clears the list and sets the new request data.
		/// </summary>
		/// <param name="messageViewData">Message view data.</param>
		void RefreshMessages(List<GroupedRequestsViewData> messageViewData);
		/// <summary>
		/// Shows the empty state with a status text and can also offer a Facebook login.
		/// </summary>
		void ShowEmptyMessage(string statusText, bool showFacebookLogin);
		void HideEmptyMessage();

	}
}
