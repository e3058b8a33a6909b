using System;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{
	/// <summary>
	/// Contacts list of the in-game social network; a tap on a contact opens its profile.
	/// </summary>
	public interface ITwitcherContactsView : IWireableView
	{
		event Action onClose;
		/// <summary>
		/// Raised with the character id of the tapped contact.
		/// </summary>
		event Action<string> onCharacterClicked;
		event Action onHome;

		string homeText { set; }
		string contactsText { set; }

		void SetItems(List<TwitchViewData> newItemData);
	}
}
