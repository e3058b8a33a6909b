/*
 * Shows what a collection's rewards are and, when the collection is complete, claims them. OnShow
 * looks up the collection named in uiState.collections.claimRewardCollectionId. RefreshView fills
 * the titles and a description built from the reward types, and for a completed collection it
 * marks _isClaiming, so OnShow dispatches ClaimCollectionRewardsSignal and plays the reward
 * animation while input is blocked. When the rewards include cards, the next tap opens the
 * claim-cards screen; otherwise a tap or close follows the referral stored in uiState. For an
 * art-gallery reward, a go-there button can open the story book.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using strange.extensions.mediation.impl;

using Alsanor.Foundation;
using Alsanor.Services;

namespace Alsanor.Futurama
{
    public class ClaimRewardsMediator : ManagedMediator<IClaimRewardsView>
    {
        #region Dependencies

        [Inject] public ICollections collections { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public ClaimCollectionRewardsSignal claimCollectionReward { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public IEvents events { get; set; }
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
        #endregion


        #region Fields

        /// <summary>
        /// Set in OnShow; RefreshView logs an error and returns if it is null.
        /// </summary>
        private Collection _collection;
        /// <summary>
        /// Filled only by OnShow, with the step that opens the claim-cards screen.
        /// </summary>
        private readonly Queue<Action> _onTapQueue = new Queue<Action>();
        /// <summary>
        /// Turned on by RefreshView. It is off for a completed collection and during the reward
        /// animation until that animation's callback.
        /// </summary>
        private bool _active;
		/// <summary>
		/// Set by RefreshView when the collection is complete, which tells OnShow to claim.
		/// </summary>
		private bool _isClaiming;
		private string _characterReward;
        #endregion


        #region Controls

        protected override void OnShow()
        {
			_collection = collections.collections.Find(o => o.id == uiState.collections.claimRewardCollectionId);
			// Unique collections play the claim sound, all others the trade-in sound.
			if (_collection.unique) 
			{
				audioService.Play(AudioId.CollectionsClaimReward);
			}
			else
			{
				audioService.Play(AudioId.CollectionsTradeInReward);
			}

			base.OnShow();

            // _isClaiming is set only in RefreshView, so this claims only if RefreshView has
            // already run for a completed collection by this point.
            if (_isClaiming)
            {
                ClaimRewards();
            }

			// Example: claiming a collection whose rewards include a Card, or with rewardExtraCard
			// at 1, queues the jump to the claim-cards screen for the next tap. Otherwise that tap
			// goes to OnClose.
			if (( _isClaiming && _collection.rewards.Find(item => item.type == Collection.Reward.Type.Card) != null) 
				|| (_isClaiming && user.collectionsData.rewardExtraCard > 0))
			{
	            _onTapQueue.Enqueue(() =>
	            {
	                managedViewEvent.Dispatch("!ClaimCards");
	            });
			}
        }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onTap += OnTap;
            view.onGoThere += OnGoThere;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onTap -= OnTap;
            view.onGoThere -= OnGoThere;
        }

        #endregion


        #region View

        public override void RefreshView()
        {
            if (_collection == null)
            {
                Log.Error("CLAIM REWARDS : CLAIM REWARDS REFRESH VIEW CALLED WITH EMTPY COLLECTION", string.Empty);
                return;
            }

            // Input is allowed from here unless the collection turns out complete below.
            _active = true;

            // Locked while the player's progress is below the collection's unlock level.
            var locked = _collection.unlockWorldLevel > user.levelProgress;
            var rewards = _collection.rewards;
            var doubleRewards = GetDoubleRewards(rewards);
            var extraCardReward = user.collectionsData.rewardExtraCard > 0;

            view.titleText = localizationService.GetText("ui_collectible_claim_rewards_title");
            view.goThereText = localizationService.GetText("ui_collections_rewardinfo_button");
            view.rewardTitleText = GetRewardTitle(locked, _collection.unlockWorldLevel);
            view.locked = locked;
            if (!locked)
            {
                view.descriptionText = GetRewardDescription(rewards);

                // Completed collection: input is blocked, the title switches to reward received,
                // and _isClaiming tells OnShow to claim.
                if (collections.IsCompleted(user.collectionsData.unlockedCards, _collection))
                {
                    _active = false;
                    _isClaiming = true;
                    view.rewardTitleText = localizationService.GetText("ui_collections_rewardinfo_rewardreceived");
                }
            }
            else
            {
                // Locked collections display no rewards. The description names the level needed,
                // with a separate text when that level is in hard mode.
                rewards = new List<Collection.Reward>();

                if (_collection.unlockWorldLevel.hardMode > 0)
                    view.descriptionText = localizationService.GetText("ui_collections_reward_hardmode_locked", _collection.unlockWorldLevel.ToIntIgnoringHardMode(), _collection.unlockWorldLevel.hardMode);
                else
                    view.descriptionText = localizationService.GetText("ui_collections_reward_locked", _collection.unlockWorldLevel.ToInt());
            }

            view.DisplayReward(rewards, doubleRewards, extraCardReward);
        }

        /// <summary>
        /// True only while the DoubleCollectionRewards event runs and no reward is a bar extension
        /// or an extra life.
        /// </summary>
        private bool GetDoubleRewards(List<Collection.Reward> rewards)
        {
            return events.currentEventType == EventTypeId.DoubleCollectionRewards && rewards.Find(item => item.type == Collection.Reward.Type.BarExtension || item.type == Collection.Reward.Type.ExtraLife) == null;
        }

        /// <summary>
        /// unlockLevel is not read; only locked picks the text.
        /// </summary>
        private string GetRewardTitle(bool locked, Progress unlockLevel)
        {
            var rewardTitleText = string.Empty;
            if (locked)
            {
                rewardTitleText = localizationService.GetText("ui_collections_rewardinfo_locked");
            }
            else
            {
                rewardTitleText = localizationService.GetText("ui_collections_rewardinfo_info");
            }

            return rewardTitleText;
        }

        /// <summary>
        /// Only the first matching type in this chain is described, even when a collection mixes
        /// types. The go-there button stays hidden unless the ArtGallery branch shows it.
        /// </summary>
        private string GetRewardDescription(List<Collection.Reward> rewards)
        {
			var descriptionText = string.Empty;
			var rewardTypes = new HashSet<Collection.Reward.Type>();
			rewards.ForEach(reward => rewardTypes.Add(reward.type));

            view.SetGoThereButtonVisible(false);
            if (rewardTypes.Contains(Collection.Reward.Type.BarExtension))
			{
				descriptionText = localizationService.GetText("ui_collections_reward_dailybarextension");
			}
			else if (rewardTypes.Contains(Collection.Reward.Type.ExtraLife))
			{
				descriptionText = localizationService.GetText("ui_collections_reward_extralive");
			}
			else if (rewardTypes.Contains(Collection.Reward.Type.ExtraCard))
            {
                descriptionText = localizationService.GetText("ui_collections_reward_extracard");
            }
			else if (rewardTypes.Contains(Collection.Reward.Type.ArtGallery))
			{
                // Uses the first reward's character id, whatever type that reward is.
                descriptionText = localizationService.GetText("ui_collections_reward_epilogue_info", localizationService.GetText("character_" + rewards[0].characterId));

                // Strictly below, so a player exactly at the unlock level does not get the
                // go-there button.
                if (_collection.unlockWorldLevel < user.levelProgress)
                {
                    view.SetGoThereButtonVisible(true);
                }
			}
			else if (rewardTypes.Contains(Collection.Reward.Type.Card))
			{
				// fix up card descriptions
				var cardRewards = rewards.FindAll(item => item.type == Collection.Reward.Type.Card);
				// Example: rewards Common, Common, Rare give two entries joined by a comma and
				// newline: the multiple-cards text with 2 and the Common name, then the
				// single-card text with the Rare name.
				var cardsPerTier = new Dictionary<Collection.Card.Tier, int>();
				foreach (var card in cardRewards)
				{
					if (!cardsPerTier.ContainsKey(card.cardTier))
					{
						cardsPerTier[card.cardTier] = 0;
					}
					cardsPerTier[card.cardTier]++;
				}
				foreach (var tier in cardsPerTier)
				{
					if (!string.IsNullOrEmpty(descriptionText))
					{
						descriptionText += ",\n";
					}
					descriptionText += tier.Value > 1 ? localizationService.GetText("ui_collections_reward_multiplecards", tier.Value, localizationService.GetText(tier.Key.ToLocaKey())) : localizationService.GetText("ui_collections_reward_1card", localizationService.GetText(tier.Key.ToLocaKey()));
				}
			}
			else if (rewardTypes.Contains(Collection.Reward.Type.Boosts))
			{
				// fix up boost descriptions
				var boostRewards = rewards.FindAll(item => item.type == Collection.Reward.Type.Boosts);

				// Counts rewards per boost type. Three rewards of one type become a single line,
				// "3x " followed by the boost's localized name.
				var rewardsMap = new Dictionary<BoostType, int>();
				boostRewards.ForEach(o =>
				{
					if (rewardsMap.ContainsKey(o.boostType))
					{ 
						rewardsMap[o.boostType] += 1; 
					}
					else 
					{ 
						rewardsMap.Add(o.boostType, 1); 
					}
				});

				foreach (var type in rewardsMap.Keys)
				{
					if (!string.IsNullOrEmpty(descriptionText))
					{
						descriptionText += ",\n";
					}

					var boostName = localizationService.GetText("boosts_name_" + type.ToString());
					descriptionText += string.Format("{0}x {1}", rewardsMap[type], boostName);
				}
			}
			else if (rewardTypes.Contains(Collection.Reward.Type.Currency))
			{
				// Only the first currency reward's amount is shown.
				var currencyReward = rewards.Find(item => item.type == Collection.Reward.Type.Currency);
				descriptionText = localizationService.GetText("ui_collections_reward_currency", currencyReward.amount);
			}
			else if (rewardTypes.Contains(Collection.Reward.Type.UnlimitedLives))
			{
				var unlimitedLivesReward = rewards.Find(item => item.type == Collection.Reward.Type.UnlimitedLives);
				// Only the first unlimited-lives reward's amount is shown.
				descriptionText = localizationService.GetText("ui_collections_infinitelives", unlimitedLivesReward.amount);
			}
            else if (rewardTypes.Contains(Collection.Reward.Type.Ship))
            {
                // The key is built from the first reward's ship id in lower case.
                descriptionText = localizationService.GetText("ui_collections_reward_" + rewards[0].shipId.ToString().ToLower());
            }
			// Appended after whichever branch ran, so it also appears on its own when no branch
			// matched.
			if (user.collectionsData.rewardExtraCard > 0)
			{
                descriptionText += string.Format("\n+\n{0}", localizationService.GetText("ui_collections_reward_1card", localizationService.GetText(Collection.Card.Tier.Common.ToLocaKey())));
			}
			return descriptionText;
        }

        /// <summary>
        /// Input stays off from the dispatch until the animation callback turns it back on.
        /// </summary>
        private void ClaimRewards()
        {
            _active = false;
            claimCollectionReward.Dispatch(_collection.id);

            audioService.Play(AudioId.LevelWon);

            view.PlayRewardAnimation(() =>
            {
                _active = true;
            });
        }

        #endregion


        #region Events

        private void OnTap()
        {
            IfAcceptingInput(() =>
            {
                // The queued step, which opens the claim cards screen, runs first; otherwise the
                // tap closes.
                if (_onTapQueue.Count > 0)
                {
                    _onTapQueue.Dequeue()();
                }
                else
                {
                    OnClose();
                }
            });
        }

        private void OnClose()
        {
            // Checks input directly, so closing is also ignored while the reward animation plays.
            if (IsAcceptingInput())
            {
                // Opened from the claim-cards screen, so return there rather than closing.
                if (uiState.collections.referralClaimRewards == UIState.Collections.Referral.ClaimCards)
                {
                    managedViewEvent.Dispatch("!ClaimCards");
                }
                else
                {
                    managedViewEvent.Dispatch("!Close");
                }
            }
        }

        private void OnGoThere()
        {
            // The loading callback uses this local copy of managedViewEvent.
            var dispatch = managedViewEvent;
            // The first reward's character is stored for the story book before loading starts, and
            // the screen switch happens in the loading callback.
            uiState.storyBook.characterToShow = _collection.rewards[0].characterId;
            loadingScreenService.StartLoading(()=>
            {
                dispatch.Dispatch("!ShowStoryBook");
            });
        }

        protected override bool IsAcceptingInput()
        {
            // Both _active and the base check must pass.
            return _active && base.IsAcceptingInput();
        }

        #endregion
    }
}
