/*
 * Card claim view that raises tap, close and a string collect-reward event. Init takes a card
 * count, a pack id and a callback to run once setup finishes. Cards are then shown or claimed into
 * a target index, each with a claim state, and display can be animated.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public interface IClaimCardsView : IWireableView
	{
		event System.Action onTap;
		event System.Action onClose;
		event System.Action<string> onCollectReward;

		string claimTitleText { set; }
		string collectionsTitleText { set; }

		void Init(int amountCards, string purchasedPackId, System.Action onInitComplete);

		void DisplayCard(CardView.ViewData viewData, CollectionViewData collectionData, ClaimCardsView.ClaimState state, bool animate);

		void ClaimCard (CardView.ViewData viewData, CollectionViewData collectionData, int cardTargetIndex, ClaimCardsView.ClaimState state);
	}
}
