/*
 * Shows the card whose id sits in uiState.collections.cardToShow and keeps that id pointing at the
 * card on screen, so RefreshView and paging both start from the shared UI state. Paging asks
 * collections for the previous or next card in collection order, animates the swap and shows the
 * new card. Close and add-cards become managed view events, and the back button goes the same way
 * as close. Every input handler runs through IfAcceptingInput.
 */
namespace Alsanor.Futurama
{
	/// <summary>
	/// Card detail pager: shows the card picked on the collections screen and pages through the
	/// cards in collection order.
	/// </summary>
	public class CardDetailsMediator : ManagedMediator<ICardDetailsView>
	{
		[Inject] public ICollections collections { get; set; }
		[Inject] public IUIState uiState { get; set; }

		protected override void WireUp()
		{
			view.onClose += OnClose;
			view.onAddCards += OnAddCards;
			view.onGoLeft += OnGoLeft;
			view.onGoRight += OnGoRight;
			// Filling the view at wire-up shows the stored card straight away.
			RefreshView();
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			view.onAddCards -= OnAddCards;
			view.onGoLeft -= OnGoLeft;
			view.onGoRight -= OnGoRight;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText("ui_collectible_details_title");
			view.buttonLabelText = localizationService.GetText("ui_collectible_details_button");
			// When GetCard gives null, ShowCard returns early and the card part of the view keeps
			// what it showed before.
			ShowCard(collections.GetCard(uiState.collections.cardToShow));
		}

		private void ShowCard(Collection.Card card)
		{
			if (card == null)
			{
				return;
			}
			// Writing the id back lets Page and later refreshes start from this card.
			uiState.collections.cardToShow = card.id;
			var state = collections.GetCardState(card.id);
			// This is the card's position in its own collection's list, so it is -1 if the list
			// lacks it.
			int index = collections.GetCollection(card.collection).cards.IndexOf(card);
			// Cards the player has not seen yet keep their name hidden.
			string name = state == Collection.Card.State.UncollectedAndUnknown
				? localizationService.GetText("ui_collectible_details_unknown")
				: localizationService.GetText("ui_collectible_card_name_" + card.id);
			view.SetupCard(index, new CardView.ViewData()
			{
				card = card,
				state = state,
				hardCurrencyValue = collections.GetTierInfo(card.tier).hardCurrencyValue,
				nameText = name,
				collectionText = localizationService.GetText("ui_collection_name_" + card.collection),
				rarityText = localizationService.GetText(card.tier.ToLocaKey()),
				stateText = localizationService.GetText(state.ToLocaKey()),
				episodeText = localizationService.GetText(card.episode),
				quoteText = localizationService.GetText("ui_collectible_card_quote_" + card.id),
				authorText = localizationService.GetText("ui_collectible_card_author_" + card.id),
				rarityLabel = localizationService.GetText("ui_collectible_rarity"),
				stateLabel = localizationService.GetText("ui_collectible_state"),
				episodeLabel = localizationService.GetText("ui_collectible_episode")
			});
		}

		private void OnGoLeft()
		{
			IfAcceptingInput(() => Page(-1));
		}

		private void OnGoRight()
		{
			IfAcceptingInput(() => Page(1));
		}

		private void Page(int direction)
		{
			var current = collections.GetCard(uiState.collections.cardToShow);
			// A negative direction goes back and any other value goes forward. With no card on
			// that side, nothing animates and nothing changes.
			var next = direction < 0 ? collections.GetPreviousCard(current) : collections.GetNextCard(current);
			if (next != null)
			{
				// The swap starts before ShowCard puts the new card's data into the view.
				view.AnimateSwap(direction);
				ShowCard(next);
			}
		}

		private void OnAddCards()
		{
			// Unlike close, this event carries no screen id prefix.
			IfAcceptingInput(() => managedViewEvent.Dispatch("!AddCards"));
		}

		private void OnClose()
		{
			IfAcceptingInput(() => managedViewEvent.Dispatch(_screenId + "!Close"));
		}

		protected override void OnBackButtonPressed()
		{
			// Goes through OnClose, so the input check holds for the back button too.
			OnClose();
		}
	}
}
