/*
 * Builds the display model for one collection and hands it back through the injected ReturnValue
 * container. It combines the collection definition with the user's level, the user's unlocked
 * cards and each card's state from ICollections. From these it derives which icons, buttons and
 * reward text the view shows.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{
	public class GetCollectionViewData : Command
	{
		public GetCollectionViewData() { }

		[Inject]
		public Collection collection { get; set; }

		[Inject]
		public ReturnValue<CollectionViewData> collectionViewDataContainer { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IEvents events { get; set; }

		[Inject]
		public ICollections collections { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		public override void Execute()
		{
			var isDoubleRewardsEventActive = events.currentEventType == EventTypeId.DoubleCollectionRewards;
			// A collection is locked while its unlock level is above the user's progress, and a
			// locked collection is never claimable.
			var isLocked = collection.unlockWorldLevel > user.levelProgress;
			var canClaim = false;
			if (!isLocked)
			{
				canClaim = collections.IsCompleted(user.collectionsData.unlockedCards, collection);
			}

			CollectionViewData collectionViewData = new CollectionViewData
			{
				id = collection.id,
				cards = new List<Collection.Card>(collection.cards),
				rewards = collection.rewards,
				cardStates = new List<Collection.Card.State>(),
				titleText = localizationService.GetText("ui_collection_name_" + collection.id),
				characterName = localizationService.GetText("character_" + collection.rewards[0].characterId),
				canClaim = canClaim,
				claimButtonText = collection.unique ? localizationService.GetText("ui_collections_button_claim") : localizationService.GetText("ui_collections_button_tradein"),
				amountText = GetAmountText(collection.rewards),
				isRewardPermanent = collection.unique,
				doubleRewardsEventActive = isDoubleRewardsEventActive,
			};
			// The flag starts from unique, so a non-unique collection never counts as all traded.
			// For a unique collection, every card must be TradedPermanently.
			var allCardsTraded = collection.unique;
			foreach (Collection.Card card in collection.cards)
			{
				Collection.Card.State cardState = collections.GetCardState(card.id);
				allCardsTraded &= cardState == Collection.Card.State.TradedPermanently;
				collectionViewData.cardStates.Add(cardState);
			}
			collectionViewData.showCompletedIcon = allCardsTraded;
			// Example: a unique collection with all cards traded shows the completed icon and
			// active rewards, while an incomplete, unclaimable one shows the info icon and
			// inactive rewards.
			collectionViewData.showInfoIcon = collectionViewData.canClaim == false && !allCardsTraded;
			collectionViewData.rewardsActive = collectionViewData.canClaim ? true : allCardsTraded;
			collectionViewData.locked = isLocked;

			collectionViewDataContainer.value = collectionViewData;
		}

		/// <summary>
		/// Unlimited lives take priority over currency when both rewards are present, and with
		/// neither reward the text is empty.
		/// </summary>
		private string GetAmountText(List<Collection.Reward> rewards)
		{
			string amountText = string.Empty;

			Collection.Reward reward = rewards.Find(o => o.type == Collection.Reward.Type.UnlimitedLives);
			if (reward != null)
			{
				int amount = reward.amount;

				// Because the test is below 61, exactly 60 still uses the minutes text. So 60
				// gives minutes 60, 120 gives 2 hours, and 90 gives 1 hour 30.
				if (amount < 61)//less than an hour
				{
					amountText = localizationService.GetText("ui_collections_reward_unlimited_lives_min", amount);
				}
				else if (amount % 60 == 0)//divisible by 60 so a round number of hours with no minutes
				{
					amountText = localizationService.GetText("ui_collections_reward_unlimited_lives_hours", amount / 60);
				}
				else//not divisible by 60
				{
					amountText = localizationService.GetText("ui_collections_reward_unlimited_lives_min_hours", amount / 60, amount % 60);
				}
			}
			else
			{
				reward = rewards.Find(o => o.type == Collection.Reward.Type.Currency);
				if (reward != null)
				{
					amountText = reward.amount.ToString();
				}
			}

			return amountText;
		}
	}
}
