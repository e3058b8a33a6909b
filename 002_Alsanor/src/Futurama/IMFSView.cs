/*
 * Contract for the MFS friend view: it raises a string list on send, reports close and tab
 * switches with a string, and takes the friend list and its texts through setters.
 */
using System;
using Alsanor.Strange.Mediators;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IMFSView : IWireableView, IMediatableView
	{
		event System.Action <List<string>> onSend;
		event System.Action onClose;
		event System.Action <string> onSwitchTab;
		List<FacebookUser> friends { set; }
		string titleText{ set; }
		string askText{ set; }
		string selectAllText { set; }
		string allFriendsText { set; }
		string futuramaFriendsText { set; }
		string inviteInfoText{ set; }
		string emptyText { set; }
		bool showInviteInfo { set; }

		void SetTab(string tab);
	}
}
