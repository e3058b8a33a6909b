/*
 * Builds and shows the reward-claim popup: it fills in the text labels, lays out one reward view
 * per reward, toggles the lock, double-rewards and extra-card markers, and plays the claim
 * animation. Button handlers (OnClose, OnTap, OnGoThere) raise the matching events for whoever
 * subscribed through the public event accessors. DisplayReward must run before LayoutRewardViews,
 * because the layout reads the _rewardViews array that DisplayReward fills. PlayRewardAnimation
 * needs the Animation component that Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Alsanor.Solvovio {

    public class ClaimRewardsView : WireableView, IClaimRewardsView {

        private const string CLAIM_REWARD_ANIMATION = "ClaimReward";

        /// <summary>
        /// The handler fields start with an empty delegate, so the OnClose, OnTap and OnGoThere
        /// methods can invoke them with no null check, even if nobody has subscribed.
        /// </summary>
        private event Action _onClose = delegate {};
        private event Action _onTap = delegate {};
        private event Action _onGoThere = delegate {};

        private Animation _animation;

        public float rewardLayoutDeltaX = 35f;
        public float rewardLayoutDeltaY = 25f;
        public float rewardScaleDownFactor = 0.8f;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI rewardTitleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI goThereLabel;
        public CollectionRewardView rewardPrefab;
        public Image rewardsContainerBackground;
        public GameObject rewardContainer;
        public GameObject lockIcon;
        public GameObject touchCollider;
        public GameObject doubleRewardsEventIcon;
        public GameObject extraCardContainer;
        public GameObject goThereButton;

        private CollectionRewardView[] _rewardViews;

        public string titleText {
            set { titleLabel.text = value; }
        }

        public string rewardTitleText {
            set { rewardTitleLabel.text = value; }
        }

        public string descriptionText {
            set { descriptionLabel.text = value; }
        }

        public string goThereText {
            set { goThereLabel.text = value; }
        }

        public event Action onClose {
            add { _onClose += value; }
            remove { _onClose -= value; }
        }

        public event Action onTap {
            add { _onTap += value; }
            remove { _onTap -= value; }
        }

        public event Action onGoThere {
            add { _onGoThere += value; }
            remove { _onGoThere -= value; }
        }

        public bool locked {
            set {
                lockIcon.SetActive(value);
            }
        }

        private void Awake() {
            _animation = GetComponent<Animation>();
        }

        /// <summary>
        /// Each call builds a fresh array and a new child view from rewardPrefab for each reward,
        /// then positions them. Init receives true and an empty string in the two slots that
        /// CollectionOverview fills with rewardsActive and amountText.
        /// </summary>
        public void DisplayReward(List<Collection.Reward> rewards, bool doubleRewardsEventActive, bool extraCard) {
            _rewardViews = new CollectionRewardView[rewards.Count];
            for (int i = 0; i < rewards.Count; i++) {
                var rewardData = rewards[i];
                var rewardView = ViewUtilitites.CreateChildObjectFromPrefab(rewardPrefab.gameObject, rewardContainer);
                _rewardViews[i] = rewardView.GetComponent<CollectionRewardView>();
                _rewardViews[i].Init(rewardData, true, string.Empty);
            }
            LayoutRewardViews(rewards);
            // An empty reward list leaves the container background as it was, because there is no
            // first reward whose type could decide it.
            if (rewards.Count > 0) {
                rewardsContainerBackground.enabled = rewards[0].type != Collection.Reward.Type.ArtGallery; // art gallery uses the background itself
            }
            doubleRewardsEventIcon.SetActive(doubleRewardsEventActive);
            extraCardContainer.SetActive(extraCard);
        }

        public void OnClose() {
            _onClose();
        }

        public void OnTap() {
            _onTap();
        }

        public void OnGoThere() {
            _onGoThere();
        }

        public void PlayRewardAnimation(Action onAnimationFinished) {
            // The double-rewards marker is hidden before the claim animation starts, so it does
            // not stay visible while the animation plays.
            doubleRewardsEventIcon.SetActive(false);
            StartCoroutine(PlayAnimation(CLAIM_REWARD_ANIMATION, onAnimationFinished));
        }

        /// <summary>
        /// The named clip is assigned before Play, so clip.length is that clip's duration. The
        /// callback fires after that many seconds of scaled game time.
        /// </summary>
        private IEnumerator PlayAnimation(string animationId, Action onFinished) {
            _animation.clip = _animation.GetClip(animationId);
            _animation.Play();
            yield return new WaitForSeconds(_animation.clip.length);
            onFinished();
        }

        public void SetGoThereButtonVisible(bool visible) {
            goThereButton.SetActive(visible);
        }

        /// <summary>
        /// Exactly three rewards form a triangle of scaled-down views: two on top at (-35, 25) and
        /// (35, 25), and one below at (0, -25), using the defaults. Any other count makes one
        /// centred row spaced 2 * rewardLayoutDeltaX apart. For example, 4 views land at x = -105,
        /// -35, 35 and 105.
        /// </summary>
        public void LayoutRewardViews(List<Collection.Reward> rewards)
        {
            int count = _rewardViews.Length;

            if (count == 3) {
                for (int i = 0; i < 2; i++) {
                    _rewardViews[i].transform.localPosition = new Vector3((-1 + i * 2) * rewardLayoutDeltaX, rewardLayoutDeltaY);
                    _rewardViews[i].transform.localScale = new Vector3(rewardScaleDownFactor, rewardScaleDownFactor);
                }
                _rewardViews[2].transform.localPosition = new Vector3(0, -rewardLayoutDeltaY);
                _rewardViews[2].transform.localScale = new Vector3(rewardScaleDownFactor, rewardScaleDownFactor);
            }
            else {
                for (int i = 0; i < _rewardViews.Length; i++) {
                    _rewardViews[i].transform.localPosition = new Vector3((-_rewardViews.Length + 1 + i * 2) * rewardLayoutDeltaX, 0);
                }
            }

            // A pair made of two card rewards is fanned out, tilted +15 and -15 degrees about Z.
            if(rewards.Count == 2) {
                if(rewards.Sum(r => r.type == Collection.Reward.Type.Card? 1 : 0) == 2) {
                    _rewardViews[0].transform.localEulerAngles = new Vector3(0, 0, 15f);
                    _rewardViews[1].transform.localEulerAngles = new Vector3(0, 0, -15f);
                }
            }
        }
    }
}
