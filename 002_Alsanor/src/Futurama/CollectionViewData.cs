/*
 * Plain data holder for one collection view: its id, cards, card states and rewards, display
 * texts, and flags such as claimable, locked, completed or double-rewards active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class CollectionViewData
	{
		public string id;
		public List<Collection.Card> cards;
		public List<Collection.Card.State> cardStates;
		public List<Collection.Reward> rewards;
		public string titleText;
		public string claimButtonText;
		public string characterName;
		public string amountText;
		public bool canClaim;
		public bool showInfoIcon;
		public bool showCompletedIcon;
		public bool rewardsActive;
		public bool locked;
		public bool isRewardPermanent;
		public bool doubleRewardsEventActive;
	}
}
