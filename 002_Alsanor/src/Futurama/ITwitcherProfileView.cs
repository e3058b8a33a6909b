using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Profile page of one character of the in-game social network, with its posts.
	/// </summary>
	public interface ITwitcherProfileView : IWireableView
	{
		event Action onClose;
		event Action onHome;
		event Action onContacts;
		/// <summary>
		/// Raised with the screen rect of the share button.
		/// </summary>
		event Action<Rect> onShare;

		/// <summary>
		/// True for the network's own system profile, which has its own layout.
		/// </summary>
		bool isSystemProfile { set; }
		string realName { set; }
		string twitchName { set; }
		string profileText { set; }
		/// <summary>
		/// Name of the character's sprite in the view's sprite library.
		/// </summary>
		string characterSprite { set; }
		string homeText { set; }
		string contactsText { set; }
		string shareButtonText { get; set; }

		void SetItems(List<TwitchViewData> newItemData);
	}
}
