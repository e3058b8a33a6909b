/*
 * Unity view for the world-map HUD. Write-only properties put mediator values into labels and
 * toggle pairs of GameObjects, and the public On methods invoke the Action properties the mediator
 * assigns. Buttons and icons come in active/inactive or normal/unlimited pairs that are always
 * switched opposite to each other, and timerNormal and timerEvent are switched the same way.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class AppHUDView : WireableView, IAppHUDView
    {
        public TextMeshProUGUI timeToNextLifeLabel;
        public TextMeshProUGUI timeToNextLifeEventLabel;
        public TextMeshProUGUI currencyLabel;
        public TextMeshProUGUI livesAmountLabel;
        public TextMeshProUGUI tutorialTextLabel;

        public GameObject activeAddLiveButton;
        public GameObject inactiveAddLivesButton;
        public GameObject activeAddCurrencyButton;
        public GameObject inactiveAddCurrencyButton;

        public GameObject livesIcon;
        public GameObject unlimitedLivesIcon;

        public GameObject timerNormal;
        public GameObject timerEvent;

        public GameObject bucksTutorialOverlay;

        /// <summary>
        /// These are plain Action properties rather than events, so the mediator can replace them
        /// outright in TearDown. They are null until assigned, and the On methods invoke them
        /// without a check.
        /// </summary>
        public System.Action onAddCurrency { get; set; }
        public System.Action onAddLives { get; set; }
        public System.Action onTutorial { get; set; }

        public string currencyText { set { currencyLabel.text = value; } }
        public string lives { set { livesAmountLabel.text = value; } }
        /// <summary>
        /// Both timer labels get the same text, so whichever timer object is active shows the
        /// current value.
        /// </summary>
        public string timeToRefill { set { timeToNextLifeLabel.text = value; timeToNextLifeEventLabel.text = value;} }
        public string tutorialText { set { tutorialTextLabel.text = value; } }
        public bool visibility { set { gameObject.SetActive(value); } }

        public bool addLivesButtonEnabled
        {
            set
            {
                // The null checks let a prefab omit any of these objects; timerNormal, timerEvent
                // and the tutorial overlay have no such check and must be assigned.
                if (activeAddLiveButton != null)
                {
                    activeAddLiveButton.SetActive(value);
                }

                if (inactiveAddLivesButton != null)
                {
                    inactiveAddLivesButton.SetActive(!value);
                }
            }
        }

        public bool addCurrencyButtonEnabled
        {
            set
            {
                if (activeAddCurrencyButton != null)
                {
                    activeAddCurrencyButton.SetActive(value);
                }

                if (inactiveAddCurrencyButton != null)
                {
                    inactiveAddCurrencyButton.SetActive(!value);
                }
            }
        }

        public bool unlimitedLivesActive
        {
            set
            {
                if (livesIcon != null)
                {
                    livesIcon.SetActive(!value);
                }

                if (unlimitedLivesIcon != null)
                {
                    unlimitedLivesIcon.SetActive(value);
                }
            }
        }

        public bool shorterLivesRefillDurationEventActive
        {
            set
            {
                timerNormal.SetActive(!value);
                timerEvent.SetActive(value);
            }
        }

        void Awake()
        {
            // Both buttons start in their inactive form until the mediator's RefreshView sees the
            // Active state.
            addLivesButtonEnabled = false;
            addCurrencyButtonEnabled = false;
        }

        public void OnAddCurrency()
        {
            onAddCurrency();
        }

        public void OnAddLives()
        {
            onAddLives();
        }

        public void OnTutorial()
        {
            onTutorial();
        }

        public void ShowBucksTutorial()
        {
            bucksTutorialOverlay.SetActive(true);
        }

        public void HideBucksTutorial()
        {
            bucksTutorialOverlay.SetActive(false);
        }
    }

}
