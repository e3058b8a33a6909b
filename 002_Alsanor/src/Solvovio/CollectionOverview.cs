/*
 * Fills one table cell for a single collection. It takes small card views and reward views from
 * object pools, positions them, and sets the buttons, backgrounds and icons from a
 * CollectionViewData. Because cells and pooled objects are reused, Init first returns the previous
 * cards and rewards to their pools and drops the old press subscriptions before it populates
 * again. Card presses and the claim button are re-raised as events, and the claim event carries
 * the stored collection id. ShowFinishEffect plays the cell's Animation and briefly toggles the
 * reward views.
 */
using DG.Tweening;
using Tacticsoft;
using TMPro;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Solvovio
{
    public class CollectionOverview : TableViewCell
    {

        /// <summary>
        /// These fields start with an empty delegate, so forwarding a press or a claim needs no
        /// null check when there are no listeners.
        /// </summary>
        private event Action<string> _onCollectReward = delegate { };
        private event Action<string> _onCardPressed = delegate { };

        public CardSmallView cardPrefab;
        public GameObject cardContainer;

        public CollectionRewardView rewardPrefab;
        public GameObject rewardContainer;

        public TextMeshProUGUI headerLabel;
        public TextMeshProUGUI claimButtonLabel;
        public TextMeshProUGUI permanentButtonLabel;

        public GameObject claimButton;
        public GameObject permanentClaimButton;

        public GameObject background;
        public GameObject backgroundClaimRewards;
        public GameObject backgroundLocked;

        public GameObject infoIcon;
        public GameObject checkmarkIcon;
        public GameObject lockIcon;

        public GameObject doubleRewardsEventIcon;
        public GameObject doubleRewardsEventIconGrey;

        public GameObjectPool cardViewPool;
        public GameObjectPool rewardViewPool;

        public ParticleSystem finishCollectionParticles;

        public float rewardLayoutDeltaX = 25f;
        public float rewardLayoutDeltaY = 15f;
        public float rewardScaleDownFactor = 0.8f;
        public float rewardMaterialSwapDelay = 0.2f;

        private List<CardSmallView> _cards = new List<CardSmallView>();
        private string _id;
        private CollectionRewardView[] _rewardViews;

        public event Action<string> onCollectReward {
            add { _onCollectReward += value; }
            remove { _onCollectReward -= value; }
        }

        public event Action<string> onCardPressed {
            add { _onCardPressed += value; }
            remove { _onCardPressed -= value; }
        }

        public string id {
            get { return _id; }
        }

        /// <summary>
        /// The id is stored first so that OnCollectReward reports the collection now shown. Flush
        /// then empties the card container before new cards are added.
        /// </summary>
        public void Init(CollectionViewData viewData, bool animate = false)
        {
            _id = viewData.id;
            Flush();
            if (finishCollectionParticles != null) {
                finishCollectionParticles.gameObject.SetActive(false);
            }
            for (int i = 0; i < viewData.cards.Count; i++) {
                var card = viewData.cards[i];
                var cardView = cardViewPool.Get().GetComponent<CardSmallView>();
                ViewUtilitites.AttachGameObjectAsChild(cardView.gameObject, cardContainer);
                cardView.transform.localScale = Vector3.one;
                cardView.gameObject.SetActive(true);
                cardView.Setup(card, viewData.cardStates[i]);
                cardView.onPressed += OnCardPressed;
                _cards.Add(cardView);
                // The pop-in is staggered by 0.05 s per card. For example, the fifth card (i = 4)
                // starts growing after 0.2 s.
                if (animate) {
                    AnimateCardIn(cardView, i * 0.05f);
                }
            }

            //cleanup any rewards in case we're reusing the instance
            for (int i = rewardContainer.transform.childCount - 1; i >= 0; i--) {
                rewardViewPool.Put(rewardContainer.transform.GetChild(i).gameObject);
            }
            // A locked collection gets no reward views at all. The pooled ones were already handed
            // back above, so the reward container stays empty.
            if (!viewData.locked) {
                _rewardViews = new CollectionRewardView[viewData.rewards.Count];
                
                for (int i = 0; i < viewData.rewards.Count; i++) {
                    var rewardData = viewData.rewards[i];
                    rewardData.characterName = viewData.characterName; //set characterName on reward for tracking purpose
                    _rewardViews[i] = rewardViewPool.Get().GetComponent<CollectionRewardView>();
                    ViewUtilitites.AttachGameObjectAsChild(_rewardViews[i].gameObject, rewardContainer);
                    _rewardViews[i].gameObject.SetActive(true);
                    _rewardViews[i].Init(rewardData, viewData.rewardsActive, viewData.amountText);

                }
                LayoutRewardViews(viewData.rewards);
            }

            // The visibility flags make exactly one background active: the locked one when locked,
            // otherwise the claim background when claimable, otherwise the plain one. At most one
            // of the two claim buttons shows, chosen by isRewardPermanent.
            claimButton.SetActive(!viewData.isRewardPermanent && viewData.canClaim && !viewData.locked);
            permanentClaimButton.SetActive(viewData.isRewardPermanent && viewData.canClaim && !viewData.locked);
            background.SetActive(!viewData.canClaim && !viewData.locked);
            backgroundClaimRewards.SetActive(viewData.canClaim && !viewData.locked);
            backgroundLocked.SetActive(viewData.locked);

            headerLabel.text = viewData.titleText;
            claimButtonLabel.text = viewData.claimButtonText;
            permanentButtonLabel.text = viewData.claimButtonText;

            infoIcon.SetActive(viewData.showInfoIcon);
            checkmarkIcon.SetActive(viewData.showCompletedIcon);

            // The coloured double-rewards icon shows only when the reward is claimable. The grey
            // one shows only for a non-permanent reward that cannot be claimed yet, so a
            // permanent, unclaimable reward shows neither.
            doubleRewardsEventIcon.SetActive(viewData.doubleRewardsEventActive && viewData.canClaim);
            doubleRewardsEventIconGrey.SetActive(viewData.doubleRewardsEventActive && !viewData.isRewardPermanent && !viewData.canClaim);

            lockIcon.SetActive(viewData.locked);
        }

        /// <summary>
        /// Returns the length of the cell's Animation clip, so a caller can wait for the effect to
        /// finish. It returns 0 and plays nothing when the cell has no Animation component.
        /// </summary>
        public float ShowFinishEffect()
        {
            float totalAnimationDuration = 0;
            Animation anim = GetComponent<Animation>();
            if(anim != null) {
                // Earlier coroutines are stopped first, so a previous reward-toggle routine cannot
                // re-enable the views partway through the new one.
                StopAllCoroutines();
                StartCoroutine(UnlockRewardStateRoutine());
                anim.Play();
                totalAnimationDuration = anim.clip.length;
            }
            return totalAnimationDuration;
        }

        // we start deactivating and then re-activating our reward views which forces unity to refresh the image materials.
        private IEnumerator UnlockRewardStateRoutine()
        {
            for (int i = 0; i < _rewardViews.Length; i++) {
                _rewardViews[i].SetRewardActive(false);
            }

            yield return new WaitForSeconds(rewardMaterialSwapDelay);

            for (int i = 0; i < _rewardViews.Length; i++) {
                _rewardViews[i].SetRewardActive(true);
            }
        }

        /// <summary>
        /// The card snaps to zero scale and then tweens to full size over 0.1 s, once the delay has
        /// passed.
        /// </summary>
        private void AnimateCardIn(CardSmallView cardView, float delay)
        {
            cardView.transform.localScale = Vector3.zero;
            Tweener tween = cardView.transform.DOScale(Vector3.one, 0.1f);
            tween.SetDelay(delay);
        }

        private void Flush()
        {
            // Walking from the last child to the first keeps the remaining indices valid if Put
            // detaches each object from the container.
            for (int i = cardContainer.transform.childCount - 1; i >= 0; i--)
            {
                cardViewPool.Put(cardContainer.transform.GetChild(i).gameObject);
            }
            Clear();
        }

        void OnCardPressed(string id)
        {
            _onCardPressed(id);
        }

        public void OnCollectReward()
        {
            _onCollectReward(_id);
        }

        /// <summary>
        /// Unsubscribes from pooled cards that may outlive this cell, and drops the prefab
        /// reference.
        /// </summary>
        void OnDestroy()
        {
            Clear();
            cardPrefab = null;
        }

        /// <summary>
        /// Uses the same placement rules as the claim popup. The default deltas of 25 and 15 put
        /// three rewards at (-25, 15), (25, 15) and (0, -15), and a row of two at x = -25 and x =
        /// 25.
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

            if(rewards.Count == 2 && rewards.Sum(r => r.type == Collection.Reward.Type.Card ? 1 : 0) == 2) {
                _rewardViews[0].transform.localEulerAngles = new Vector3(0, 0, 15f);
                _rewardViews[1].transform.localEulerAngles = new Vector3(0, 0, -15f);
            }
            else {
                for (int i = 0; i < _rewardViews.Length; i++) {
                    _rewardViews[i].transform.localEulerAngles = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Unsubscribes card presses so pooled cards don't call into a cell that no longer holds
        /// them; the _cards list is then emptied.
        /// </summary>
        public void Clear()
        {
            foreach (var card in _cards) {
                card.onPressed -= OnCardPressed;
                card.ReturnImageToPool();
            }
            _cards.Clear();
        }
    }
}
