/*
 * Counts down to an end time in a text field. It refreshes five times a second through a coroutine
 * and then calls an optional expiry callback. Setup restarts the countdown, and an optional
 * formatter replaces the default hh:mm:ss text.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class TimerCountDownView : MonoBehaviour
    {
        public delegate string FormatTimerOutput(TimeSpan timeSpan);

        public TMPro.TextMeshProUGUI textField;

        private DateTime _endTime;
        private Action _timerExpiredCallBack;
        private FormatTimerOutput _outputFormatting;

        public void Setup(int endTime, Action timerExpiredCallBack = null, FormatTimerOutput outputFormatting = null)
        {
            // The integer end time is converted to a DateTime through
            // ThreadSafe.Time.FromEpochTime and then handled by the DateTime overload.
            Setup(ThreadSafe.Time.FromEpochTime(endTime), timerExpiredCallBack, outputFormatting);
        }

        public void Setup(DateTime endTime, Action timerExpiredCallBack = null, FormatTimerOutput outputFormatting = null)
        {
            _endTime = endTime;
            _timerExpiredCallBack = timerExpiredCallBack;
            _outputFormatting = outputFormatting;

            if (outputFormatting == null)
            {
                _outputFormatting = DefaultTimerFormat;
            }

            // Stopping all coroutines first ensures that each Setup leaves exactly one countdown
            // running.
            StopAllCoroutines();
            StartCoroutine(RefreshCountDown());
        }

        IEnumerator RefreshCountDown()
        {
            // One wait object is reused for every pass, giving a refresh every 0.2 seconds.
            var waitFifthSecond = new WaitForSeconds(0.2f);
            while (gameObject.activeSelf)
            {
                TimeSpan timeLeft = _endTime - ThreadSafe.Time.UtcNow();
                // Negative time is clamped, so an end time already in the past shows zero and ends
                // the loop on the first pass.
                if (timeLeft.TotalSeconds < 0)
                {
                    timeLeft = TimeSpan.Zero;
                }

                textField.text = _outputFormatting(timeLeft);
                if (timeLeft.TotalSeconds <= 0)
                {
                    break;
                }

                yield return waitFifthSecond;
            }

            if(_timerExpiredCallBack != null)
            {
                _timerExpiredCallBack();
            }
        }

        private string DefaultTimerFormat(TimeSpan timeSpan)
        {
            // Uses TimeSpan.Hours, so whole days are not shown. For example, 1 day 2 h 3 min 4 s
            // displays as 02:03:04.
            return string.Format("{0}:{1}:{2}", timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
        }
    }
}
