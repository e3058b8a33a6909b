/*
 * Drives the card-claim screen. It can open a purchased pack, deal a fan of face-down card backs,
 * and flip the backs one at a time into a large card view. It then animates claimed cards into a
 * collection overview, with a currency fly-out for duplicates. Each visual sequence is an
 * AnimationQueue step: its animation lambda runs a coroutine that calls step.Finish, and its
 * final-state lambda stops coroutines and jumps to the end result. Init, DisplayCard and ClaimCard
 * fill the shared queue and play it, and OnTap either advances the running queue or raises onTap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Alsanor.Futurama
{
    public class ClaimCardsView : WireableView, IClaimCardsView
    {
        private const float INITIAL_DELAY = 0.5f;
        private const float CARD_OPEN_DURATION = 0.5f;
        /// <summary>
        /// Horizontal step in anchored units between fan levels: a back at level d sits d * 140
        /// from the center.
        /// </summary>
        private const int DISTANCE_BETWEEN_CARDS_X = 140;
        private const float DELAY_BETWEEN_CARDS = 0.05f;
        /// <summary>
        /// Caps how many backs are dealt at once. Init keeps the rest in _cardsHidden, and
        /// DisplayCard deals them one per animated reveal.
        /// </summary>
        private const int VISIBLE_CARD_COUNT = 12;

        /// <summary>
        /// Picks the overlays for a revealed card. Duplicate shows the duplicate panel and the
        /// title, New shows only the title, and Old shows neither.
        /// </summary>
        public enum ClaimState
        {
            Duplicate,
            New,
            Old
        }

        /// <summary>
        /// Component added to each dealt back. depth is its index in the fan, and direction is +1
        /// for the right side and -1 for the left.
        /// </summary>
        public class MoveCardUp : MonoBehaviour
        {
            public int depth;
            public float direction;

            public void Execute(float duration)
            {
                // Each call moves the back one place forward, and depth d maps to level ceil(d/2)
                // so two backs share each level. Example: depth 3 becomes 2, giving level 1, so
                // the back tweens to x = direction * 140 at scale 0.9. Depth 1 becomes 0, giving
                // level 0, so it moves to x 0 at full scale.
                depth--;
                RectTransform parentRectTrans = GetComponent<RectTransform>();
                int cardDepth = Mathf.CeilToInt(depth / 2f);
                Vector2 target = new Vector2(direction * cardDepth * DISTANCE_BETWEEN_CARDS_X, parentRectTrans.anchoredPosition.y);
                parentRectTrans.DOAnchorPos(target, duration).SetEase(Ease.InOutQuad);

                // Each level shrinks the card by 10 percent, the same scale ShowCardsToClaim gives
                // when dealing.
                float scaleValue = 1f - cardDepth * 0.1f;
                Vector3 targetScale = new Vector3(scaleValue, scaleValue, scaleValue);
                parentRectTrans.DOScale(targetScale, duration).SetEase(Ease.OutBounce);
            }
        }

        public GameObject packParticleSystem;
        public GameObject openPackParticleSystem;
        public Transform cardPackAnchor;
        public Animation flashAnimation;
        /// <summary>
        /// Instantiated pack prefab, held between OpenCardPack and FinishOpenCardPack.
        /// </summary>
        private GameObject _cardPackView;
        public GameObject claimTitleContainer;

        /// <summary>
        /// Single card view created in Awake and reused for every reveal, reparented between the
        /// front back and cardContainer.
        /// </summary>
        private CardView _cardView;
        public GameObject duplicateStateContainer;
        public GameObject duplicateCashIcon;
        public TextMeshProUGUI duplicateCurrencyLabel;


        public GameObject cardPrefab;
        public GameObject cardContainer;
        public GameObject cardBackPrefab;
        public GameObject cardBackContainer;
        public GameObject collectionOverviewPrefab;
        public GameObject collectionOverviewContainer;

        public TextMeshProUGUI claimTitleLabel;
        public TextMeshProUGUI collectionsTitle;
        private CollectionOverview _collectionOverview;


        /// <summary>
        /// Face-down backs in fan order; index 0 is the one RevealCard flips and FinishRevealCard
        /// destroys.
        /// </summary>
        private List<GameObject> _cardBacks = new List<GameObject>();

        /// <summary>
        /// Invoked when a ShowCardsToClaim batch ends; Reset replaces it with a no-op.
        /// </summary>
        private System.Action _onInitComplete;

        public event Action onTap = delegate {};
        public event Action onClose = delegate {};
        public event Action<string> onCollectReward = delegate {};

        private AnimationQueue _animationQueue = new AnimationQueue();
        /// <summary>
        /// Cards beyond VISIBLE_CARD_COUNT that have not yet been dealt as backs.
        /// </summary>
        private int _cardsHidden;

        /// <summary>
        /// The coroutine only shrinks the card toward its slot. Marking the slot Collected and
        /// refreshing the overview happen only in the final-state callback.
        /// </summary>
        private AnimationQueue.IStep GetAddCardToCollectionAnimationStep(int targetIndex, CollectionViewData collectionData)
        {
            var step = new AnimationQueue.Step();
            step.animation = () => {
                StartCoroutine(FinishAddCardToCollection(step.Finish, targetIndex));
            };

            step.animationFinalState = () => {
                StopAllCoroutines();
                FinishAddCardToCollection(targetIndex, collectionData);
            };
            step.autoContinue = true;
            return step;
        }

        private IEnumerator FinishAddCardToCollection(System.Action onFinished, int targetIndex)
        {
            Vector3 target = Vector3.zero;
            // Slot target in the collection row: y is fixed at -1065 and x = -368 + 130 * index,
            // so slot 0 is at -368 and slot 3 at 22.
            target.y = -890 - 175;
            target.x = -368 + (targetIndex * 130);
            target.z = _cardView.gameObject.transform.localPosition.z;
            _cardView.gameObject.transform.DOLocalMove(target, CARD_OPEN_DURATION);

            _cardView.gameObject.transform.DOScale(Vector3.one * 0.2f, CARD_OPEN_DURATION);
            yield return new WaitForSeconds(CARD_OPEN_DURATION);
            onFinished();
        }

        /// <summary>
        /// Jump-to-end state: hides the card, then writes Collected into collectionData.cardStates
        /// before re-initialising the overview from that data.
        /// </summary>
        private void FinishAddCardToCollection(int targetIndex, CollectionViewData collectionData)
        {
            // card
            _cardView.gameObject.SetActive(false);

            // collection
            collectionData.cardStates[targetIndex] = Collection.Card.State.Collected;
            _collectionOverview.Init(collectionData, false);
        }



        /// <summary>
        /// Final step after a claim. Its final state only stops coroutines and applies no end state
        /// of its own.
        /// </summary>
        private AnimationQueue.IStep GetFinishRevealingAnimationStep(bool showFinishEffect)
        {
            var step = new AnimationQueue.Step();
            step.animation = () => {
                StartCoroutine(FinishCardRevealingRoutine(step.Finish, showFinishEffect));
            };

            step.animationFinalState = () => {
                StopAllCoroutines();
            };
            return step;
        }

        private IEnumerator FinishCardRevealingRoutine(System.Action onFinished, bool showFinishEffect)
        {
            float delay = 0f;

            duplicateCashIcon.SetActive(false);

            claimTitleContainer.SetActive(false);

            // ShowFinishEffect returns how long to wait before the step finishes; without the
            // effect the wait is zero.
            if (showFinishEffect)
            {
                delay = _collectionOverview.ShowFinishEffect();
            }


            yield return new WaitForSeconds(delay);

            onFinished();

            // With no backs left there is nothing more to reveal, so the view raises onTap itself
            // instead of waiting for a tap.
            if (_cardBacks.Count == 0)
            {
                onTap();
            }
        }


        private AnimationQueue.IStep GetOpenCardPackAnimationStep(string cardPackId)
        {
            var step = new AnimationQueue.Step();
            step.animation = () => {
                StartCoroutine(OpenCardPack(cardPackId, step.Finish));
            };

            step.animationFinalState = () => {
                StopAllCoroutines();
                FinishOpenCardPack();
            };
            step.autoContinue = true;
            return step;
        }

        private IEnumerator OpenCardPack(string cardPackId, Action onFinished)
        {
            // The prefab path is built from the pack id, so each id needs a matching prefab under
            // Resources at Prefabs/UI/Collections.
            _cardPackView = GameObject.Instantiate(Resources.Load<GameObject>($"Prefabs/UI/Collections/{cardPackId}"));
            _cardPackView.transform.SetParent(cardPackAnchor);
            _cardPackView.transform.localPosition = new Vector3(0f, 0f, 0f);
            // The pack starts at zero scale; its own Animation component plays after the opening
            // delay.
            _cardPackView.transform.localScale = new Vector3(0f, 0f, 0f);
            Animation packAnimation = _cardPackView.GetComponent<Animation>();

            yield return new WaitForSeconds(CARD_OPEN_DURATION);

            packParticleSystem.SetActive(true);
            // Pack particles stay on only while the pack animation plays.
            yield return PlayAnimationAndWaitToFinish(packAnimation);
            packParticleSystem.SetActive(false);

            flashAnimation.Play();

            onFinished();
        }

        /// <summary>
        /// Polls once per frame until the Animation stops playing. The do-while yields at least one
        /// frame before isPlaying is first checked.
        /// </summary>
        private IEnumerator PlayAnimationAndWaitToFinish(Animation animation)
        {
            animation.Play();
            do {
                yield return null;
            } while (animation.isPlaying);
        }

        /// <summary>
        /// Jump-to-end state for the pack: destroys it if one was created and swaps the pack
        /// particles for the opening particles.
        /// </summary>
        private void FinishOpenCardPack()
        {
            if (_cardPackView != null)
            {
                Destroy(_cardPackView);
                _cardPackView = null;
            }
            packParticleSystem.SetActive(false);
            openPackParticleSystem.SetActive(true);
        }

        /// <summary>
        /// Reveal step with no autoContinue set. Its final state calls FinishRevealCard, where the
        /// front back is destroyed and removed from _cardBacks.
        /// </summary>
        private AnimationQueue.IStep GetRevealCardAnimationStep(CardView.ViewData viewData, CollectionViewData collectionData, ClaimCardsView.ClaimState claimState)
        {
            var step = new AnimationQueue.Step();
            step.animation = () => {
                StartCoroutine(RevealCard(step.Finish, viewData, collectionData, claimState));
            };

            step.animationFinalState = () => {
                StopAllCoroutines();
                FinishRevealCard(claimState, collectionData);
            };
            return step;
        }

        private IEnumerator RevealCard(System.Action onFinished, CardView.ViewData viewData, CollectionViewData collectionData, ClaimCardsView.ClaimState claimState)
        {
            InitRevealCard(viewData);
            openPackParticleSystem.SetActive(true);

            // With no backs, the flip is skipped and the card face just appears after the 0.15 s
            // wait below.
            if (_cardBacks != null && _cardBacks.Count > 0)
            {
                var cardBack = _cardBacks[0];

                // turn around
                _cardView.transform.SetParent(cardBack.transform);
                _cardView.transform.localPosition = Vector3.zero;
                _cardView.transform.localScale = Vector3.one;
                // The face starts rotated -180 inside the back, so once the back rotates to -180
                // the two rotations cancel and the face points to the front.
                _cardView.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
                _cardView.gameObject.SetActive(false);

                RectTransform cardRectTrans = cardBack.GetComponent<RectTransform>();
                cardRectTrans.DOLocalRotate(new Vector3(0, -180, 0), CARD_OPEN_DURATION);

                // grow a bit
                cardRectTrans.DOScale(new Vector3(1.3f, 1.3f, 1.3f), CARD_OPEN_DURATION);

                // move it to center
                cardRectTrans.DOAnchorPos(new Vector2(0, cardRectTrans.anchoredPosition.y), CARD_OPEN_DURATION);
            }


            // The overview slides down, then back up with new data, only when the card belongs to
            // a different collection than the one shown.
            bool needToShowdifferentCollection = _collectionOverview.id != collectionData.id;
            if (needToShowdifferentCollection)
            {
                _collectionOverview.transform.DOLocalMoveY(-270f, 0.3f);
            }

            // Remaining backs shift forward while the front back flips.
            MoveCardBacks(CARD_OPEN_DURATION);

            // The face is switched on partway through the 0.5 s flip.
            yield return new WaitForSeconds(0.15f);
            _cardView.gameObject.SetActive(true);
            if (needToShowdifferentCollection)
            {
                _collectionOverview.gameObject.SetActive(true);
                _collectionOverview.Init(collectionData, false);
                _collectionOverview.transform.DOLocalMoveY(0f, 0.3f);
            }
            duplicateStateContainer.SetActive(claimState == ClaimState.Duplicate);
            claimTitleContainer.SetActive(claimState == ClaimState.Duplicate || claimState == ClaimState.New);

            // The title starts collapsed horizontally and widens over 0.35 s, the same time the
            // step waits before finishing.
            claimTitleContainer.transform.localScale = new Vector3(0f, 1, 1);
            claimTitleContainer.transform.DOScaleX(1f, 0.35f);

            yield return new WaitForSeconds(0.35f);
            onFinished();
        }

        public void InitRevealCard(CardView.ViewData viewData)
        {
            duplicateStateContainer.SetActive(false);
            cardContainer.SetActive(false);
            duplicateCashIcon.SetActive(false);

            openPackParticleSystem.SetActive(false);
            _cardView.Setup(viewData);
            duplicateCurrencyLabel.text = viewData.hardCurrencyValue.ToString();
        }

        /// <summary>
        /// Settles the face upright in cardContainer and sets the overlays and collection. It
        /// requires at least one back, because it destroys and removes _cardBacks[0] without
        /// checking.
        /// </summary>
        public void FinishRevealCard(ClaimState claimState, CollectionViewData collectionData)
        {
            cardContainer.SetActive(true);
            _cardView.transform.SetParent(cardContainer.transform);
            _cardView.transform.DOScale(Vector3.one, 0.1f);
            _cardView.transform.localPosition = Vector3.zero;
            _cardView.transform.localRotation = Quaternion.identity;

            duplicateStateContainer.SetActive(claimState == ClaimState.Duplicate);
            claimTitleContainer.SetActive(claimState == ClaimState.Duplicate || claimState == ClaimState.New);

            if (_collectionOverview.id != collectionData.id)
            {
                _collectionOverview.gameObject.SetActive(true);
                _collectionOverview.Init(collectionData, false);
                var temp = _collectionOverview.transform.localPosition;
                _collectionOverview.transform.localPosition = new Vector3(temp.x, 0f, temp.z);
            }
            Destroy(_cardBacks[0]);
            _cardBacks.RemoveAt(0);
        }

        public void MoveCardBacks(float duration)
        {
            // Starts at 1 because index 0 is the back being flipped, which FinishRevealCard
            // removes.
            for (int i = 1; i < _cardBacks.Count; i++)
            {
                _cardBacks[i].GetComponent<MoveCardUp>().Execute(duration);
            }
        }

        private AnimationQueue.IStep GetRewardDuplicateAnimationStep(int targetIndex)
        {
            var step = new AnimationQueue.Step();
            step.animation = () => {
                StartCoroutine(RewardDuplicate(step.Finish, targetIndex));
            };
            step.autoContinue = true;
            return step;
        }

        private IEnumerator RewardDuplicate(System.Action onFinished, int targetIndex)
        {
            // hard currency
            duplicateCashIcon.SetActive(true);
            // The icon starts under the claimed slot at y -750, with x = -370 + 130 * index; for
            // example, index 2 gives x -110.
            Vector3 target = Vector3.zero;
            target.y = -750;
            target.x = -370 + (targetIndex * 130);
            target.z = _cardView.gameObject.transform.localPosition.z;
            duplicateCashIcon.transform.localPosition = target;
            float duration = 1f;
            var tween = DOTween.Sequence();
            tween.Append(duplicateCashIcon.transform.DOLocalMoveY(800, duration).SetEase(Ease.InBack));
            // Insert at time 0 runs the X tween alongside the Y tween, so the icon arcs toward
            // (300, 800) over one second.
            tween.Insert(0f, duplicateCashIcon.transform.DOLocalMoveX(300, duration).SetEase(Ease.InQuad));
            tween.Play();
            yield return new WaitForSeconds(duration);
            onFinished();
        }


        private AnimationQueue.IStep GetShowCardsToClaimAnimationStep(float delay, int amountCards)
        {
            var step = new AnimationQueue.Step();
            step.animation = () => {
                StartCoroutine(ShowCardsToClaim(step.Finish, delay, amountCards));
            };
            step.autoContinue = true;
            return step;
        }

        private IEnumerator ShowCardsToClaim(System.Action onFinished, float startDelay, int amountCards)
        {
            float delay = 0f;

            yield return new WaitForSeconds(startDelay);

            // 1 if the top card has moved left
            int offset = _cardBacks.Count > 0 && _cardBacks[0].GetComponent<MoveCardUp>().direction == -1
                ? 1 : 0;

            // Indices continue after the backs already dealt, so new backs take the next slots
            // further out in the fan.
            int startIndex = _cardBacks.Count + offset;

            for (int i = startIndex; i < amountCards + startIndex; i++)
            {
                var cardBack = ViewUtilitites.CreateChildObjectFromPrefab(cardBackPrefab, cardBackContainer);
                _cardBacks.Add(cardBack);
                // Each new back becomes the first sibling, so it renders behind the backs dealt
                // before it.
                cardBack.transform.SetAsFirstSibling();

                var rectTrans = cardBack.GetComponent<RectTransform>();

                // Even indices go right and odd ones left, at level ceil(i/2). So i=0 sits at x 0
                // with scale 1, i=1 at -140 with 0.9, i=2 at +140 with 0.9, and i=3 at -280 with
                // 0.8.
                var depth = Mathf.CeilToInt(i / 2f);

                if (i % 2 == 0)
                {
                    rectTrans.anchoredPosition = new Vector2(depth * DISTANCE_BETWEEN_CARDS_X, rectTrans.anchoredPosition.y);
                }
                else
                {
                    rectTrans.anchoredPosition = new Vector2(-(depth * DISTANCE_BETWEEN_CARDS_X), rectTrans.anchoredPosition.y);
                }

                // The back pops in from 0.3 scale to its level scale over 0.2 s.
                rectTrans.localScale = Vector3.one * 0.3f;

                var scaleValue = 1f - (depth * 0.1f);
                rectTrans.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), 0.2f);

                var moveCardUp = cardBack.AddComponent<MoveCardUp>();
                // Stored depth subtracts the offset, while position and side still come from i.
                moveCardUp.depth = i - offset;
                moveCardUp.direction = (i % 2 != 0) ? -1 : 1;

                yield return new WaitForSeconds(DELAY_BETWEEN_CARDS);
            }

            yield return new WaitForSeconds(delay);
            onFinished();

            // Runs after onFinished, both for the initial deal and for each single back
            // DisplayCard adds.
            _onInitComplete();
        }

        public string claimTitleText
        {
            set
            {
                claimTitleLabel.text = value;
            }
        }

        public string collectionsTitleText
        {
            set
            {
                collectionsTitle.text = value;
            }
        }

        /// <summary>
        /// Creates the reused card view and collection overview once; both stay hidden until a
        /// reveal needs them.
        /// </summary>
        void Awake()
        {
            var cardObject = ViewUtilitites.CreateChildObjectFromPrefab(cardPrefab, cardContainer);
            _cardView = cardObject.GetComponent<CardView>();

            cardContainer.SetActive(false);

            var collectionObject = ViewUtilitites.CreateChildObjectFromPrefab(collectionOverviewPrefab, collectionOverviewContainer);
            _collectionOverview = collectionObject.GetComponent<CollectionOverview>();
            _collectionOverview.transform.localPosition = Vector3.zero;
            _collectionOverview.headerLabel.gameObject.SetActive(false);
            _collectionOverview.gameObject.SetActive(false);
        }

        /// <summary>
        /// Queues the optional pack opening, then the deal, and starts playing. Example: 15 cards
        /// gives 12 backs and _cardsHidden 3, while 5 cards gives 5 backs and 0 hidden.
        /// </summary>
        public void Init(int amountCards, string purchasedPackId, System.Action onInitComplete)
        {
            _onInitComplete = onInitComplete;

            // Reset and OnDestroy remove this handler.
            _collectionOverview.onCollectReward += OnCollectReward;
            
            // The deal waits 0.3 s only when no pack opening runs before it.
            var delay = 0.3f;
            if (!string.IsNullOrEmpty(purchasedPackId))
            {
                _animationQueue.Add(GetOpenCardPackAnimationStep(purchasedPackId));
                delay = 0f;
            }

            _cardsHidden = Math.Max(0, amountCards - VISIBLE_CARD_COUNT);
            amountCards = Math.Min(amountCards, VISIBLE_CARD_COUNT);
            
            _animationQueue.Add(GetShowCardsToClaimAnimationStep(delay, amountCards));
            _animationQueue.Play();
        }

        /// <summary>
        /// With animate false, the end state is applied at once and the queue is left untouched.
        /// </summary>
        public void DisplayCard(
            CardView.ViewData viewData, 
            CollectionViewData collectionData, 
            ClaimCardsView.ClaimState claimState,
            bool animate)
        {
            if (animate)
            {
                // Any steps still queued are dropped before the reveal is added.
                _animationQueue.Clear();
                _animationQueue.Add(GetRevealCardAnimationStep(viewData, collectionData, claimState));
                Log.DebugFormat("DisplayCard, hidden {0}", _cardsHidden);
                // Each animated reveal deals one back from the hidden pool, keeping the fan topped
                // up until the pool is empty.
                if (_cardsHidden > 0)
                {
                    _animationQueue.Add(GetShowCardsToClaimAnimationStep(0f, 1));
                    _cardsHidden--;
                }
                _animationQueue.Play();
            }
            else
            {
                InitRevealCard(viewData);
                FinishRevealCard(claimState, collectionData);
            }
        }

        /// <summary>
        /// Queue order is: card into its collection slot, then the currency fly-out for duplicates
        /// only, then the finish step.
        /// </summary>
        public void ClaimCard(
            CardView.ViewData viewData,
            CollectionViewData collectionData,
            int cardTargetIndex,
            ClaimState claimState)
        {
            duplicateCashIcon.SetActive(false);
            _animationQueue.Clear();

            _animationQueue.Add(GetAddCardToCollectionAnimationStep(cardTargetIndex, collectionData));
            if (claimState == ClaimState.Duplicate)
            {
                _animationQueue.Add(GetRewardDuplicateAnimationStep(cardTargetIndex));
            }

            // The finish effect is requested only for a non-duplicate claim on a collection whose
            // canClaim is set.
            _animationQueue.Add(GetFinishRevealingAnimationStep(claimState != ClaimState.Duplicate && collectionData.canClaim));

            _animationQueue.Play();
        }

        public void OnTap()
        {
            // While the queue is running, a tap advances it; otherwise the tap is passed on as
            // onTap.
            if (_animationQueue.state == AnimationQueue.State.Running)
            {
                _animationQueue.Next();
            }
            else
            {
                // claim new cards
                onTap();
            }
        }
        private void OnCollectReward(string rewardId)
        {
            onCollectReward(rewardId);
        }

        public void Close()
        {
            onClose();
        }

        void OnDestroy()
        {
            _collectionOverview.onCollectReward -= OnCollectReward;
        }

        /// <summary>
        /// Returns the view to an empty state: queue cleared, coroutines stopped, backs destroyed
        /// and the list emptied, overview hidden and unsubscribed.
        /// </summary>
        public void Reset()
        {
            _animationQueue.Clear();

            // The no-op means a batch finishing later cannot call the previous caller's callback.
            _onInitComplete = () => {};
            
            _collectionOverview.onCollectReward -= OnCollectReward;
            _collectionOverview.headerLabel.gameObject.SetActive(false);
            _collectionOverview.gameObject.SetActive(false);
            
            StopAllCoroutines();

            cardBackContainer.transform.RemoveAllChildren();
            _cardBacks.Clear();
            openPackParticleSystem.SetActive(false);
        }
    }
}
