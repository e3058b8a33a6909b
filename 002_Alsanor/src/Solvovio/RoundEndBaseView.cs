/*
 * Runs the collectibles part of the round-end screen. InitCollectibles creates the progress panel
 * inside its container, hides the collections button and locks the buttons, so it must run before
 * SetupCollectibles or AnimateShowCollectibles use the panel. SetupCollectibles hands the round's
 * data to the panel and sets the badge to the cards that were waiting before this round. The
 * AnimateShowCollectibles coroutine then plays the reveal, raises the badge to the full count and
 * unlocks the buttons. ShowCollectibles skips the animation and moves the layout straight into its
 * final state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Wallet;

namespace Alsanor.Solvovio
{
    public class RoundEndBaseView : WireableView
    {
        protected const float SHOW_COLLECTIBLES_DELAY = 0.5f;
        protected const string SHOW_COLLECTIBLES_ANIM = "ShowCollectibles";
        /// <summary>
        /// Seconds the coroutine waits after firing the trigger before it starts the panel's own
        /// progress animation.
        /// </summary>
        protected const float SHOW_COLLECTIBLES_ANIM_DURATION = 2f;

        public GameObject collectiblesProgressPrefab;
        public GameObject collectiblesContainer;
        public GameObject[] containersToMoveOut;
        public GameObject collectionsButton;
        public RectTransform buttonGroup;
        public Image retryButton;
        public Image nextButton;
        public Image collectionsIcon;
        public GameObject collectionsNotificationContainer;
        public TextMeshProUGUI collectionsNotificationLabel;

        public Material lockedMaterial;

        public CharacterComponent characterComponent;

        public Animator animator;

        /// <summary>
        /// SetCollectiblesActive picks 650 when the collections button is hidden and 850 when it is
        /// shown.
        /// </summary>
        public float buttonGroupWidth = 650;
        public float buttonGroupCollectionsWidth = 850;

        protected CollectiblesProgressView _collectiblesProgressView;
        protected bool _collectionProgressActive;
        /// <summary>
        /// Stored by SetupCollectibles and put on the badge only once AnimateShowCollectibles has
        /// finished.
        /// </summary>
        protected int _finalCardsToClaim;


        protected void InitCollectibles()
        {
            GameObject collectiblesView = Instantiate(collectiblesProgressPrefab);
            // SetParent keeps the world position by default, so the local position is reset
            // afterwards to place the panel at the container's origin.
            collectiblesView.transform.SetParent(collectiblesContainer.transform);
            collectiblesView.transform.localPosition = Vector3.zero;
            _collectiblesProgressView = collectiblesView.GetComponent<CollectiblesProgressView>();
            SetCollectiblesActive(false, true, false);
        }

        public void SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService)
        {
            // The collections button's RectTransform is written into the data before Setup, so the
            // panel receives it as its target.
            data.collectionsTarget = collectionsButton.GetComponent<RectTransform>();
            _collectiblesProgressView.Setup(data, audioService);

            //Enable if before we collected all collectibles -- only show reminder if we have not been in collection view as we just got a card
            int numNotCollected;

            // A negative cardUnlockedIndex means no card was unlocked, so the badge shows the full
            // count. Otherwise the cards just won are taken off: with 3 to claim, the badge shows
            // 1 during a double-cards event and 2 outside one. A result of zero or less hides the
            // badge.
            if(data.cardUnlockedIndex < 0)
            {
                numNotCollected = data.numCardsToClaim;
            }
            else
            {
                if(data.doubleCardsEventActive)
                {
                    numNotCollected = data.numCardsToClaim - 2;
                }
                else
                {
                    numNotCollected = data.numCardsToClaim - 1;
                }
            }

            SetCollectionsNotification(numNotCollected);

            _finalCardsToClaim = data.numCardsToClaim;
        }

        public void SetCollectiblesActive(bool active, bool lockButtons, bool visible = false)
        {
            _collectionProgressActive = active;

            // Only the width changes. The height is kept from the current sizeDelta.
            buttonGroup.sizeDelta = new Vector2(active ? buttonGroupCollectionsWidth : buttonGroupWidth, buttonGroup.sizeDelta.y);

            collectionsButton.gameObject.SetActive(active);

            // lockButtons is inverted here, so true disables the buttons and greys them out.
            SetButtonsActive(!lockButtons);

            // visible jumps straight to the revealed layout without the animation.
            if(visible)
            {
                ShowCollectibles();
            }
        }

        protected void SetButtonsActive(bool active)
        {
            // A null material puts back the Image's default look, and lockedMaterial gives the
            // greyed-out look. Each reference is null-checked, but a referenced button must also
            // carry a Button component.
            Material mat = active ? null : lockedMaterial;

            if(collectionsIcon != null)
            {
                collectionsIcon.material = mat;
            }
            
            if(retryButton != null)
            {
                retryButton.material = mat;
                retryButton.GetComponent<Button>().interactable = active;
            }

            if(nextButton != null)
            {
                nextButton.material = mat;
                nextButton.GetComponent<Button>().interactable = active;
            }

            if(collectionsButton != null)
            {
                collectionsButton.GetComponent<Image>().material = mat;
                collectionsButton.GetComponent<Button>().interactable = active;
            }

            if(collectionsNotificationContainer != null)
            {
                collectionsNotificationContainer.GetComponent<Image>().material = mat;
            }
        }

        protected void SetCollectionsNotification(int count)
        {
            // A count of zero or less hides the badge. The label is still written either way.
            collectionsNotificationContainer.SetActive(count > 0);
            collectionsNotificationLabel.text = count.ToString();
        }

        /// <summary>
        /// The buttons stay locked from InitCollectibles until the last step here, so the player
        /// cannot leave while the reveal is playing.
        /// </summary>
        protected IEnumerator AnimateShowCollectibles(float delay)
        {
            _collectiblesProgressView.SetShouldUpdateText(true);

            yield return new WaitForSeconds(delay);

            animator.SetTrigger(SHOW_COLLECTIBLES_ANIM);
            yield return new WaitForSeconds(SHOW_COLLECTIBLES_ANIM_DURATION);
            // Yielding the started coroutine holds this one until the panel's progress animation
            // has finished.
            yield return StartCoroutine(_collectiblesProgressView.DoAnimateProgress());

            SetCollectionsNotification(_finalCardsToClaim);
            SetButtonsActive(true);
        }

        // For the FTUE: Use to directly show the collectibles without animating them
        protected void ShowCollectibles()
        {
            // The animator is stopped so that it does not overwrite the positions set directly
            // below.
            animator.Stop();

            Vector2 anchoredPos = collectiblesContainer.GetComponent<RectTransform>().anchoredPosition;
            collectiblesContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30);

            // move everything that needs to get out of the way off screen
            foreach(GameObject go in containersToMoveOut)
            {
                anchoredPos = go.GetComponent<RectTransform>().anchoredPosition;
                // The x is set to -2000 to push each container off screen, and y is kept.
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2000, anchoredPos.y);
            }

            _collectiblesProgressView.SetShouldUpdateText(true);
        }

        public void SetCharacter(string name, string nameTranslation, string skin, string expression)
        {
            if (characterComponent != null)
            {
                // The order differs from this method's parameters: expression goes third, an empty
                // string fourth and skin fifth.
                characterComponent.SetCharacter(name, nameTranslation, expression, string.Empty, skin);
            }
            else
            {
                // Without a character component, only a warning is logged and nothing is shown.
                Log.Warning("Missing Character Component !", string.Empty);
            }
        }
    }
}
