/*
 * Unity view for the out-of-lives popup. Write-only properties copy mediator values into
 * TextMeshPro labels and toggle panels, while the public On methods, wired to UI buttons, raise
 * the events the mediator subscribes to. It holds no state of its own beyond scene references. The
 * tutorial mask is hidden in Awake and shown only between BeginTutorial and EndTutorial.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AddLivesView : WireableView, IAddLivesView
    {
        public GameObject tutorialMask;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI nextLifeInTextLabel;
        public TextMeshProUGUI nextLifeTimeTextLabel;
        public TextMeshProUGUI refillLivesTextLabel;
        public TextMeshProUGUI askFriendsTextLabel;
        public TextMeshProUGUI watchVideoTextLabel;
        public TextMeshProUGUI livesFullTextLabel;
        public TextMeshProUGUI tutorialFreeLabel;
        public TextMeshProUGUI tutorialDescriptionLabel;

        public GameObject nextLifePanel;
        public TextMeshProUGUI currentLivesAmountTextLabel;
        public TextMeshProUGUI refillLivesAmountTextLabel;
        public TextMeshProUGUI refillLivesPriceTextLabel;

        public Button watchVideoButton;
        public GameObject watchVideoContainer;
        public GameObject buyLivesContainer;
        public GameObject requestLivesContainer;

        public TextMeshProUGUI ciDebugLog;

        /// <summary>
        /// These events have no default handler, so each On method needs the mediator to have
        /// subscribed first; invoking a null event throws NullReferenceException.
        /// </summary>
        public event System.Action onClose;
        public event System.Action<int> onBuyLives;
        public event System.Action onAskFriends;
        public event System.Action onWatchVideo;

        public string titleText { set { titleLabel.text = value; } }
        public string askFriendsText { set { askFriendsTextLabel.text = value; } }
        public string nextLifeInText { set { nextLifeInTextLabel.text = value; } }
        public string nextLifeTimeText { set { nextLifeTimeTextLabel.text = value; } }
        public string refillLivesText { set { refillLivesTextLabel.text = value; } }
        public string watchVideoText { set { watchVideoTextLabel.text = value; } }
        public string livesFullText { set { livesFullTextLabel.text = value; } }
        public string tutorialFreeText { set { tutorialFreeLabel.text = value; } }
        public string tutorialDescriptionText { set { tutorialDescriptionLabel.text = value; } }

        /// <summary>
        /// Shown with a multiplier suffix, so 5 becomes "5x".
        /// </summary>
        public int refillLivesAmount { set { refillLivesAmountTextLabel.text = value + "x"; } }
        public int currentLivesAmount { set { currentLivesAmountTextLabel.text = value.ToString(); } }
        public int refillPrice { set { refillLivesPriceTextLabel.text = value.ToString(); } }

        /// <summary>
        /// The next-life panel and the lives-full label are always switched opposite to each other,
        /// so exactly one of them is active.
        /// </summary>
        public bool nextLifeVisibility { set { nextLifePanel.SetActive(value); livesFullTextLabel.gameObject.SetActive(!value); } }

        void Awake()
        {
            // Starts hidden so that the mask appears only while the mediator runs the tutorial.
            tutorialMask.SetActive(false);
        }

        public void OnClose()
        {
            onClose();
        }

        public void OnAskFriends()
        {
            onAskFriends();
        }

        /// <summary>
        /// The index from the UI button is passed through unchanged.
        /// </summary>
        public void OnBuyLives(int index)
        {
            onBuyLives(index);
        }

        public void OnWatchVideo()
        {
            onWatchVideo();
        }

        public void SetWatchVideoContainerActive(bool active)
        {
            watchVideoContainer.SetActive(active);
        }

        public void SetBuyLivesContainerActive(bool active)
        {
            buyLivesContainer.SetActive(active);
        }

        public void SetWatchVideoButtonInteractable(bool interactable)
        {
            // Changes only whether the button can be pressed; the container's visibility is set
            // separately by SetWatchVideoContainerActive.
            watchVideoButton.interactable = interactable;
        }

        public void SetAskFriendsContainerActive(bool active)
        {
            requestLivesContainer.SetActive(active);
        }

        public void BeginTutorial()
        {
            tutorialMask.SetActive(true);
        }

        public void EndTutorial()
        {
            tutorialMask.SetActive(false);
        }
    }
}
