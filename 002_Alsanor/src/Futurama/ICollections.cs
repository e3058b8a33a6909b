/*
 * Card collection catalog rebuilt from a JSONNode through Update. It holds collections, card
 * packs, unlock info, offer settings and price ranges per tier, and an unlock world level. Lookups
 * find collections, packs and cards by id and step to the next or previous card. Other queries
 * pick random cards in a tier while skipping ids the caller marks as collected, report card state,
 * duplicates and completed collections, and turn rounds played into period progress.
 */
using System.Collections.Generic;

using Alsanor.Foundation.Json;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public interface ICollections
	{
		Progress unlockWorldLevel { get; }
		bool cardOffersEnabled { get; }
		int periodHours { get; }
		int cardOffersPeriodHours { get; }
		Dictionary<Collection.Card.Tier, Range> cardOfferPriceRanges { get; }
		List<Collection.CardUnlockInfo> cardsUnlockInfo { get; }
		List<Collection> collections { get; }
		List<CardPack> cardPacks { get; }

		void Update(JSONNode node);

		Progress GetCollectionLevel();

		bool IsCollectionLevel(Progress currentWorldLevel);

		Collection GetCollection(string id);

		CardPack GetCardPack(string id);

		Collection.Card GetCard(string id);

		/// <summary>
		/// Takes a Card rather than an id, so callers need the card object first, for example from
		/// GetCard.
		/// </summary>
		Collection.Card GetNextCard(Collection.Card currentCard);

		Collection.Card GetPreviousCard(Collection.Card currentCard);

		bool IsValidCardId(string id);

        Dictionary<Collection.Card.Tier, int> GetDiffForEventCardUnlockInfo(int roundsPlayed);

		/// <summary>
		/// alreadyCollected is asked about card id strings; GetRandomCardInTierOrAbove applies the
		/// same test from a minimum tier upward.
		/// </summary>
		Collection.Card GetRandomCardInTier(Collection.Card.Tier tier, System.Predicate<string> alreadyCollected);

		Collection.Card GetRandomCardInTierOrAbove(Collection.Card.Tier minTier, System.Predicate<string> alreadyCollected);

        Collection.TierInfo GetTierInfo(Collection.Card.Tier tier);

		Collection.Card.State GetCardState(string cardId);

		bool IsDuplicate(string cardId);

		/// <summary>
		/// Unlike the random pickers, this filter receives whole Card objects rather than ids.
		/// </summary>
		List<Collection.Card> GetFilteredCardsInTier(Collection.Card.Tier tier, System.Predicate<Collection.Card> filter);

		/// <summary>
		/// Takes a string-to-int dictionary; includeUniqueCollections defaults to false.
		/// </summary>
		List<Collection> GetCompletedCollections(Dictionary<string, int> cardsAlreadyCollected, bool includeUniqueCollections = false);

		bool IsCompleted(Dictionary<string, int> cardsAlreadyCollected, Collection collection);

		float GetPeriodProgress(int roundsPlayedInPeriod);
	}
}
