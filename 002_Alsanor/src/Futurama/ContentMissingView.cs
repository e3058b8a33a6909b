/*
 * Presents the missing-content screen. Write-only properties set the label texts, SetButtonState
 * shows the buttons for one prompt state, and the button handlers raise the events the mediator
 * listens to. Several handlers share an event: OnYes raises onDownload, OnAlways raises
 * onDownloadMobile, and OnRemindMe, OnWifiOnly and OnClose all raise onClose.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

namespace Alsanor.Futurama
{
    public class ContentMissingView : WireableView, IContentMissingView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI statusLabel;
        public TextMeshProUGUI downloadButtonLabel;
        public TextMeshProUGUI remindMeButtonLabel;
        public TextMeshProUGUI alwaysButtonLabel;
        public TextMeshProUGUI wifiOnlyButtonLabel;
        public TextMeshProUGUI yesButtonLabel;
        public TextMeshProUGUI updateAppButtonLabel;
        public TextMeshProUGUI offlineLabel;
        public GameObject downloadButton;
        public GameObject remindMeButton;
        public GameObject alwaysButton;
        public GameObject wifiOnlyButton;
        public GameObject yesButton;
        public GameObject updateButton;
        public GameObject offlineButton;
        public GameObject offlineSpinner;
        public GameObject downloadSpinner;

        /// <summary>
        /// Empty default delegates keep Invoke from failing when nothing is subscribed.
        /// </summary>
        public event Action onDownload = delegate { };
        public event Action onDownloadMobile = delegate { };
        public event Action onClose = delegate { };
        public event Action onUpdateApp = delegate { };
        public event Action onOffline = delegate { };

        public string titleText { set { titleLabel.text = value; } }
        public string infoText { set { infoLabel.text = value; } }
        public string downloadButtonText { set { downloadButtonLabel.text = value; } }
        public string remindMeButtonText { set { remindMeButtonLabel.text = value; } }
        public string alwaysButtonText { set { alwaysButtonLabel.text = value; } }
        public string wifiOnlyButtonText { set { wifiOnlyButtonLabel.text = value; } }
        public string yesButtonText { set { yesButtonLabel.text = value; } }
        public string updateAppButtonText { set { updateAppButtonLabel.text = value; } }
        public string offlineButtonText { set { offlineLabel.text = value; } }

        /// <summary>
        /// True disables the offline button, shows its spinner and hides its label; false does the
        /// reverse.
        /// </summary>
        public bool offlineButtonBusy
        {
            set
            {
                offlineButton.GetComponent<Button>().interactable = !value;
                offlineSpinner.SetActive(value);
                offlineLabel.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// Only the text changes here; Awake hides this label and nothing here shows it again.
        /// </summary>
        public string statusText { set { statusLabel.text = value; } }

        void Awake()
        {
            statusLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each button is active only for its matching state, so one call also hides all the
        /// others. EarlyDownload shows yes and remind-me, and EarlyMobileDataDownload shows always
        /// and wifi-only. With None, every button and the download spinner are hidden. The offline
        /// spinner is left to offlineButtonBusy.
        /// </summary>
        public void SetButtonState(ShouldShowContentMissing.ContentMissingPrompt state)
        {
            yesButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.EarlyDownload);
            remindMeButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.EarlyDownload);
            alwaysButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.EarlyMobileDataDownload);
            wifiOnlyButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.EarlyMobileDataDownload);
            downloadButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing);
            updateButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.AppUpdateRequired);
            downloadSpinner.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.Downloading);
            offlineButton.SetActive(state == ShouldShowContentMissing.ContentMissingPrompt.Offline);
        }

        public void OnDownload()
        {
            onDownload.Invoke();
        }

        /// <summary>
        /// Yes on the early-download prompt starts the same download as the download button.
        /// </summary>
        public void OnYes()
        {
            onDownload.Invoke();
        }

        public void OnClose()
        {
            onClose.Invoke();
        }

        /// <summary>
        /// Remind-me just dismisses the screen through the same close event.
        /// </summary>
        public void OnRemindMe()
        {
            onClose.Invoke();
        }

        public void OnAlways()
        {
            onDownloadMobile.Invoke();
        }

        /// <summary>
        /// Choosing wifi-only raises onClose, so the mediator only closes the screen and writes no
        /// preference.
        /// </summary>
        public void OnWifiOnly()
        {
            onClose.Invoke();
        }

        public void OnUpdateApp()
        {
            onUpdateApp.Invoke();
        }

        public void OnOffline()
        {
            onOffline.Invoke();
        }
    }
}
