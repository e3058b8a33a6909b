/*
 * Unity view for the end-of-content screen. It exposes write-only text setters, three events, and
 * methods to set the retry button, character, background and countdown. The countdown is held
 * locally in _currentTimeSpan and reduced every frame in Update by Time.deltaTime. Each tick
 * refreshes the four two-digit fields and raises onTimerFinished once the value reaches zero.
 * Awake starts with the no-countdown panel shown; SetCountdown switches to the timer panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class EndOfContentView : WireableView, IEndOfContentView
    {
        /// <summary>
        /// Inactive hides the button. Active shows it clickable with its label. Retrying shows it
        /// disabled with a spinner in place of the label.
        /// </summary>
        public enum RetryButtonState { Inactive, Active, Retrying }

        public TextMeshProUGUI title;
        public TextMeshProUGUI countdownCaption;
        public TextMeshProUGUI noCountdownCaption;
        public TextMeshProUGUI lowerCaption;
        public TextMeshProUGUI retryButtonLabel;
        public GameObject noCountdownPanel;
        public GameObject timerPanel;
        public GameObject retryButton;
        public GameObject retrySpinner;

        public TextMeshProUGUI daysValue;
        public TextMeshProUGUI daysLabel;
        public TextMeshProUGUI hoursValue;
        public TextMeshProUGUI hoursLabel;
        public TextMeshProUGUI minutesValue;
        public TextMeshProUGUI minutesLabel;
        public TextMeshProUGUI secondsValue;
        public TextMeshProUGUI secondsLabel;

        public CharacterComponent characterComponent;
        public WorldBackgroundComponent worldBackgroundComponent;
        public Image characterImage;
        public Image backgroundImage;

        public Material blackWhiteMaterial;
        public Material filledMaterial;

        /// <summary>
        /// Each event starts with a no-op delegate, so invoking it with no subscribers is harmless.
        /// Removing subscribers leaves the no-op in place.
        /// </summary>
        private Action _onClose = () => { };
        private Action _onTimerFinished = () => { };
        private Action _onRetry = () => { };

        /// <summary>
        /// Custom accessors add and remove handlers on the private delegate that OnClose invokes.
        /// </summary>
        public event Action onClose
        {
            add { _onClose += value; }
            remove { _onClose -= value; }
        }

        public event Action onTimerFinished
        {
            add { _onTimerFinished += value; }
            remove { _onTimerFinished -= value; }
        }

        public event Action onRetry
        {
            add { _onRetry += value; }
            remove { _onRetry -= value; }
        }

        /// <summary>
        /// The text properties only have setters. Each one writes straight into its TextMeshPro
        /// label.
        /// </summary>
        public string titleText
        {
            set { title.text = value; }
        }

        public string countdownCaptionText
        {
            set { countdownCaption.text = value; }
        }

        public string noCountdownCaptionText
        {
            set { noCountdownCaption.text = value; }
        }

        public string lowerCaptionText
        {
            set { lowerCaption.text = value; }
        }

        public string retryButtonText
        {
            set { retryButtonLabel.text = value; }
        }

        public string daysValueText
        {
            set { daysValue.text = value; }
        }

        public string daysLabelText
        {
            set { daysLabel.text = value; }
        }

        public string hoursValueText
        {
            set { hoursValue.text = value; }
        }

        public string hoursLabelText
        {
            set { hoursLabel.text = value; }
        }

        public string minutesValueText
        {
            set { minutesValue.text = value; }
        }

        public string minutesLabelText
        {
            set { minutesLabel.text = value; }
        }

        public string secondsValueText
        {
            set { secondsValue.text = value; }
        }

        public string secondsLabelText
        {
            set { secondsLabel.text = value; }
        }

        /// <summary>
        /// Every instance begins with the timer hidden and the no-countdown panel visible until
        /// SetCountdown is called.
        /// </summary>
        private void Awake()
        {
            _displayTimer = false;
            timerPanel.SetActive(_displayTimer);
            noCountdownPanel.SetActive(!_displayTimer);
        }

        public void OnClose()
        {
            _onClose();
        }

        public void OnRetry()
        {
            _onRetry();
        }

        /// <summary>
        /// The parameter is a state, not a flag. A value outside the three cases changes nothing.
        /// </summary>
        public void SetRetryButtonState(RetryButtonState active)
        {
            switch (active)
            {
                case RetryButtonState.Inactive:
                    retryButton.SetActive(false);
                    break;

                case RetryButtonState.Active:
                    retryButton.SetActive(true);
                    retryButton.GetComponent<Button>().enabled = true;
                    retrySpinner.SetActive(false);
                    retryButtonLabel.gameObject.SetActive(true);
                    break;

                case RetryButtonState.Retrying:
                    retryButton.SetActive(true);
                    retryButton.GetComponent<Button>().enabled = false;
                    retrySpinner.SetActive(true);
                    retryButtonLabel.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Only the character id reaches characterComponent.
        /// </summary>
        public void SetCharacter(string character, bool filled)
        {
            characterComponent.SetCharacter(character);
        }

        public void SetWorldBackground(string worldName, bool blackWhite)
        {
            worldBackgroundComponent.SetWorld(worldName);
        }

        /// <summary>
        /// This replaces any running countdown, shows the timer panel and draws the first value
        /// immediately instead of waiting for the next frame.
        /// </summary>
        public void SetCountdown(TimeSpan countDownTime)
        {
            _currentTimeSpan = countDownTime;
            _displayTimer = true;
            timerPanel.SetActive(_displayTimer);
            noCountdownPanel.SetActive(!_displayTimer);
            UpdateTimer();
        }

        /// <summary>
        /// Each part is formatted to at least two digits. For example, 3 days 4 h 5 min 6 s shows
        /// "03", "04", "05", "06", and 123 days shows "123".
        /// </summary>
        private void UpdateTimer()
        {
            daysValueText = _currentTimeSpan.Days.ToString("d2");
            hoursValueText = _currentTimeSpan.Hours.ToString("d2");
            minutesValueText = _currentTimeSpan.Minutes.ToString("d2");
            secondsValueText = _currentTimeSpan.Seconds.ToString("d2");
        }

        /// <summary>
        /// Remaining countdown time, counted down by Update.
        /// </summary>
        private TimeSpan _currentTimeSpan;
        private bool _displayTimer = false;
        private void Update()
        {
            // Ticking stops once TotalSeconds is no longer positive. onTimerFinished therefore
            // fires only on the frame that crosses zero, until SetCountdown is called again.
            if (_displayTimer && _currentTimeSpan.TotalSeconds > 0)
            {
                // The frame time is turned into negative whole milliseconds, truncated. For
                // example, 0.0167 s becomes -16 ms.
                TimeSpan deltaTime = new TimeSpan(0, 0, 0, 0, -(int)(Time.deltaTime * 1000.0f));
                _currentTimeSpan = _currentTimeSpan.Add(deltaTime);

                UpdateTimer();

                if (_currentTimeSpan.TotalSeconds <= 0)
                {
                    _onTimerFinished();
                }
            }
        }
    }

}
