/*
 * Unity view for the defeat screen, built on RoundEndBaseView and driven through ILostView. The
 * write-only text properties push strings straight into their TextMeshPro labels, and
 * showHardModeTitle swaps between the normal and hard-mode title panels. Button callbacks wired in
 * the scene re-raise the retry, quit and collections events for the mediator. ShowCollectibles and
 * the explicit IRoundEndBaseView members hand collectibles and character work to the base class.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class LostView : RoundEndBaseView, ILostView
    {
        public ObjectiveCollectionView objectivesRoot;
        public GameObject normalTitlePanel;
        public TextMeshProUGUI titleLabel;
        public GameObject hardModeTitlePanel;
        public TextMeshProUGUI hardModeTitleLabel;
        public TextMeshProUGUI hardModeSubtitleLabel;
        public TextMeshProUGUI bubbleLabel;
        public TextMeshProUGUI buttonLabel;
        public TextMeshProUGUI bodyLabel;
        public TextMeshProUGUI facebookDescriptionLabel;
        public WorldBackgroundComponent worldBackgroundComponent;
        public GameObject facebookButton;

        public event Action onRetry;

        public event Action onQuit;

        public event Action onCollections;

        /// <summary>
        /// Write-only from outside; nothing shown here reads it back.
        /// </summary>
        public string objectivesDescriptionText { private get; set; }

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }

        public string hardModeTitleText
        {
            set
            {
                hardModeTitleLabel.text = value;
            }
        }

        public string hardModeSubtitleText
        {
            set
            {
                hardModeSubtitleLabel.text = value;
            }
        }

        public string bubbleText
        {
            set
            {
                bubbleLabel.text = value;
            }
        }

        public string buttonText
        {
            set
            {
                buttonLabel.text = value;
            }
        }

        public string bodyText
        {
            set
            {
                bodyLabel.text = value;
            }
        }

        public string faceBookDescriptionText
        {
            set
            {
                facebookDescriptionLabel.text = value;
            }
        }

        public bool showHardModeTitle
        {
            set
            {
                // Exactly one title panel is active: true shows the hard-mode panel, false the
                // normal one.
                normalTitlePanel.SetActive(!value);
                hardModeTitlePanel.SetActive(value);
            }
        }

        private void Awake()
        {
            // Prepares the base class's collectibles before the mediator first sets them up.
            InitCollectibles();
        }

        public void SetWorld(string worldId)
        {
            worldBackgroundComponent.SetWorld(worldId);
        }

        public void InitIcons(IList<ObjectiveProgress> progress)
        {
            // Passes false as the second argument of UpdateProgressViews.
            objectivesRoot.UpdateProgressViews(progress, false);
        }

        public void SetObjectivesActive(bool active)
        {
            objectivesRoot.gameObject.SetActive(active);
        }

        public void SetFacebookButtonActive(bool active)
        {
            facebookButton.SetActive(active);
        }

        public void OnRetry()
        {
            // The events have no default handler, so raising one before the mediator subscribes
            // throws NullReferenceException.
            onRetry();
        }

        public void OnClose()
        {
            onQuit();
        }

        public void OnCollections()
        {
            onCollections();
        }

        public void ShowCollectibles(bool animate, float delay) {
            // Does nothing unless the base class marked the collection progress active.
            if (_collectionProgressActive) {
                if (animate) {
                    // The animated path leaves the buttons to the coroutine; the immediate path
                    // enables them itself.
                    StartCoroutine(AnimateShowCollectibles(delay));
                }
                else {
                    ShowCollectibles();
                    SetButtonsActive(true);
                }
            }
        }

        #region IRoundEndBaseView
        /// <summary>
        /// These explicit members route IRoundEndBaseView calls to RoundEndBaseView's methods of
        /// the same signature.
        /// </summary>
        void IRoundEndBaseView.SetCharacter(string name, string nameTranslation, string skin, string expression) => SetCharacter(name, nameTranslation, skin, expression);

        void IRoundEndBaseView.SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService) => SetupCollectibles(data, audioService);

        void IRoundEndBaseView.SetCollectiblesActive(bool active, bool lockButtons, bool visible) => SetCollectiblesActive(active, lockButtons, visible);
        #endregion
    }
}
