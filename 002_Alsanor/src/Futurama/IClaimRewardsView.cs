/*
 * Reward claim popup that raises close, tap and go-there events and shows a reward list. Two flags
 * cover a double-rewards event and an extra card. It plays an animation that calls back when done
 * and toggles the go-there button.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IClaimRewardsView : IWireableView
	{
		event System.Action onClose;
		event System.Action onTap;
		event System.Action onGoThere;

		string titleText { set; }
		string rewardTitleText { set; }
		string descriptionText { set; }
		string goThereText { set; }
		bool locked { set; }

		void DisplayReward(List<Collection.Reward> rewards, bool doubleRewardsEventActive, bool extraCard);

		void PlayRewardAnimation(System.Action onAnimationFinished);

		void SetGoThereButtonVisible(bool visible);
	}
}
