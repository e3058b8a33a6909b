/*
 * Holds the hard-mode-unlocked dialog's labels and panels. Its string properties only write text
 * into their labels, SetState chooses which panels show for one of three states, and the continue
 * and close handlers raise events for whoever listens. After a state change it waits for the end
 * of the frame before recomputing its height, so the newly shown or hidden panels are taken into
 * account.
 */
using UnityEngine;
using System.Collections;
using TMPro;

namespace Alsanor.Futurama {
	public class HardModeUnlockedView : WireableView, IHardModeUnlockedView {

		/// <summary>
		/// InitialUnlock shows the initial unlock, rewards and extra info panels. HigherUnlock and
		/// Reminder each show their own panel plus the caption panel and the return button.
		/// </summary>
		public enum State {
			InitialUnlock, HigherUnlock, Reminder
		};

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI initialUnlockLabel;
		public TextMeshProUGUI badgeRewardLabel;
		public TextMeshProUGUI infoLabel;
		public TextMeshProUGUI rewardsTitleLabel;
		public TextMeshProUGUI reward1Label;
		public TextMeshProUGUI reward2Label;
		public TextMeshProUGUI reward3Label;
		public TextMeshProUGUI captionLabel;
		public TextMeshProUGUI extraInfoLabel;
		public TextMeshProUGUI startButtonLabel;
		public TextMeshProUGUI returnButtonLabel;

		public GameObject initalUnlockPanel;
		public GameObject badgeRewardPanel;
		public GameObject reminderPanel;
		public GameObject rewardsPanel;
		public GameObject captionPanel;
		public GameObject extraInfoPanel;
		public GameObject returnButton;

		public HeightScaleWithTargetChildren scaleHelper;
		public HardModeBadgeViewBase badgeView;

		/// <summary>
		/// Initialised with empty delegates so OnContinue and OnClose can invoke them with no
		/// subscribers.
		/// </summary>
		public event System.Action onContinue = delegate { };
		public event System.Action onClose = delegate { };

		public string titleText {
			set {
				titleLabel.text = value;
			}
		}

		public string initalUnlockText {
			set {
				initialUnlockLabel.text = value;
			}
		}

		public string badgeRewardText {
			set {
				badgeRewardLabel.text = value;
			}
		}

		public string infoText {
			set {
				infoLabel.text = value;
			}
		}

		public string rewardsTitle {
			set {
				rewardsTitleLabel.text = value;
			}
		}

		public string reward1Text {
			set {
				reward1Label.text = value;
			}
		}

		public string reward2Text {
			set {
				reward2Label.text = value;
			}
		}

		public string reward3Text {
			set {
				reward3Label.text = value;
			}
		}

		public string captionText {
			set {
				captionLabel.text = value;
			}
		}

		public string extraInfoText {
			set {
				extraInfoLabel.text = value;
			}
		}

		public string startButtonText {
			set {
				startButtonLabel.text = value;
			}
		}

		public string returnButtonText {
			set {
				returnButtonLabel.text = value;
			}
		}

		/// <summary>
		/// StartCoroutine needs this GameObject to be active, so SetState must be called while the
		/// view's GameObject is active.
		/// </summary>
		public void SetState(State newState) {
			initalUnlockPanel.SetActive(newState == State.InitialUnlock);
			badgeRewardPanel.SetActive(newState == State.HigherUnlock);
			reminderPanel.SetActive(newState == State.Reminder);
			rewardsPanel.SetActive(newState == State.InitialUnlock);
			captionPanel.SetActive(newState != State.InitialUnlock);
			extraInfoPanel.SetActive(newState == State.InitialUnlock);
			returnButton.SetActive(newState != State.InitialUnlock);
			StartCoroutine(UpdateHeight());
		}

		public void SetHardMode(int hardMode) {
			badgeView.SetHardMode(hardMode);
		}

		/// <summary>
		/// Deferred to the end of the frame so scaleHelper measures after the panel changes made by
		/// SetState.
		/// </summary>
		IEnumerator UpdateHeight() {
			yield return new WaitForEndOfFrame();
			scaleHelper.UpdateHeight();
		}

		public void OnClose() {
			onClose();
		}

		public void OnContinue() {
			onContinue();
		}
	}
}
