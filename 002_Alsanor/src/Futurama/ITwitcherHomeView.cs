using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Home feed of the in-game social network: the posts, a share button and the way to the
	/// contacts list.
	/// </summary>
	public interface ITwitcherHomeView : IWireableView
	{
		event Action onClose;
		/// <summary>
		/// Raised with the character id of the post's author.
		/// </summary>
		event Action<string> onCharacterClicked;
		/// <summary>
		/// Raised with the screen rect of the share button.
		/// </summary>
		event Action<Rect> onShare;
		event Action onContacts;

		string homeText { set; }
		string contactsText { set; }
		string shareButtonText { get; set; }

		void SetItems(List<TwitchViewData> newItemData);
	}
}
