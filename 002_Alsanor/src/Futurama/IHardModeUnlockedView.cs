/*
 * Contract for the hard-mode unlocked popup: twelve write-only texts, continue and close events, a
 * state setter and a hard-mode number setter.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IHardModeUnlockedView : IWireableView
	{
		event Action onContinue;
		event Action onClose;
		string titleText{ set; }
		string initalUnlockText{ set; }
		string badgeRewardText{ set; }
		string infoText{ set; }
		string rewardsTitle{ set; }
		string reward1Text{ set; }
		string reward2Text{ set; }
		string reward3Text { set; }
		string captionText { set; }
		string extraInfoText { set; }
		string startButtonText{ set; }
		string returnButtonText { set; }

		/// <summary>
		/// The state type is nested inside the HardModeUnlockedView class.
		/// </summary>
		void SetState(HardModeUnlockedView.State newState);
		void SetHardMode(int hardMode);
	}
}
