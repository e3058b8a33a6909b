/*
 * Collections screen that raises close, add-cards, claim-cards and string events for rewards,
 * cards and tabs. It shows collections for a named tab with per-tab notification counts and
 * exposes a scroll position.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ICollectionsView : IWireableView
	{
		event System.Action onClose;
		event System.Action onAddCards;
		event System.Action onClaimCards;
		event System.Action<string> onCollectingReward;
		event System.Action<string> onCardPressed;
		event System.Action<string> onTabPressed;

		int amountCardsToClaim { set; }
		string titleText { set; }
		string getMoreCardsText { set; }
		string newCardsText { set; }
		float scrollPosition { set; get; }

		void SetCollections(List<CollectionViewData> collections, string tabName);

		void OnClose();

		void OnCollectingReward(string id);

		/// <summary>
		/// Returns a scroll position for a row, with an offset included unless includeOffset is
		/// false.
		/// </summary>
		float GetScrollPosition(int row, bool includeOffset = true);

		/// <summary>
		/// The position is applied on the next frame rather than at once, unlike setting
		/// scrollPosition.
		/// </summary>
		void SetScrollPositionNextFrame(float scrollPos);

		void SetTabNotificationCount(string tabName, int count);
	}
}
