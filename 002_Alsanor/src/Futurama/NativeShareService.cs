/*
 * Captures an area of the screen as an image, writes it to a fixed file under the large-storage
 * path, and hands it with a localized caption to the Share method inherited from NativeShare. The
 * public methods choose the caption at random among numbered variants of a localization key, then
 * start a coroutine. The coroutine spreads its steps across frames so the capture reads a finished
 * frame and a loading overlay with localized text shows while sharing starts. The localization
 * service is looked up on the same GameObject in Awake.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Utils;
using TMPro;

namespace Alsanor.Futurama
{
    public class NativeShareService : NativeShare, INativeShareService
    {
        private const string SCREENSHOT_NAME = "screenshotToShare.png";
        /// <summary>
        /// Seconds to wait for the screenshot file before giving up; TIMEOUT_DISPLAY_TIME is how
        /// long the timeout message then stays visible.
        /// </summary>
        private const float TIMEOUT_THRESHOLD = 4;
        private const float TIMEOUT_DISPLAY_TIME = 1;
        private const float LOADING_DISPLAY_DELAY = 0.1f;

        /// <summary>
        /// Upper bound on the variant counter, so at most the base key plus suffixes _2 through _99
        /// are collected.
        /// </summary>
        private const int TEXT_VARIATION_MAX = 100;

        public GameObject screenshotLoadingScreen;
        public TextMeshProUGUI screenshotLoadingText;

        private ILocalizationService _localizationService;

        private void Awake ()
        {
            screenshotLoadingScreen.SetActive(false);
            _localizationService = GetComponent<LocalizationService>();
        }

        public void ShareScreenshotWithRandomText(string localizationKeyBase)
        {
            // Defaults to the whole screen.
            ShareScreenshotWithRandomText(localizationKeyBase, new Rect(0, 0, Screen.width, Screen.height));
        }

        public void ShareScreenshotWithRandomText(string localizationKeyBase, Rect rect)
        {
            var keys = new List<string>();
            int idx = 1;
            var key = localizationKeyBase;

            // Collects the base key, then base_2, base_3 and so on while each exists; e.g. with
            // base, base_2 and base_3 defined and base_4 absent, one of those three is picked.
            // HasKey skips the English fallback, so only variants in the current language or a
            // context count.
            while (_localizationService.HasKey(key) && idx < TEXT_VARIATION_MAX)
            {
                keys.Add(key);
                key = localizationKeyBase + "_" + (++idx);
            }

            ShareScreenshotWithText(_localizationService.GetText(keys.Random<string>()), rect);
        }

        private void ShareScreenshotWithText (string text, Rect rect)
        {
            StartCoroutine(CaputureAndShareScreenshotRoutine(text, rect));
        }

        private IEnumerator CaputureAndShareScreenshotRoutine(string text, Rect rect)
        {
            var waitForEndOfFrame = new WaitForEndOfFrame();

            // clean-up

            string screenShotPath = StoragePaths.LargeStoragePath + "/" + SCREENSHOT_NAME;

            Log.Info("NATIVE SHARE: CLEAR SCREENSHOT AT " + screenShotPath);

            // Removing the old file first lets the wait loop below tell a new screenshot from a
            // previous one.
            if (File.Exists(screenShotPath))
            {
                File.Delete(screenShotPath);
            }

            // make sure screen is updated

            yield return waitForEndOfFrame;

            // make screenshot

            var tex = new Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height));
            // Reading after WaitForEndOfFrame copies the fully rendered frame; the rect is in
            // screen coordinates with origin bottom-left and lands in the texture's corner.
            tex.ReadPixels(rect, 0, 0);
            tex.Apply();

            byte[] jpgData = tex.EncodeToJPG();
            File.WriteAllBytes(screenShotPath, jpgData);

            Log.Info("NATIVE SHARE: SAVE SCREENSHOT AT " + screenShotPath);

            // Timing: to avoid share right after creating the screenshot, there is an artificial delay

            yield return new WaitForSeconds(LOADING_DISPLAY_DELAY);

            // show loading screen and set loading text

            screenshotLoadingScreen.SetActive(true);
            screenshotLoadingText.text = _localizationService.GetText("screenshot_loading");

            // make sure we can see the loading screen

            yield return waitForEndOfFrame;

            // wait until screenshot is created

            float waitingTime = 0;

            // Polls once per frame, adding frame time until the file appears or four seconds have
            // passed.
            while (!File.Exists(screenShotPath) && waitingTime < TIMEOUT_THRESHOLD)
            {
                waitingTime += Time.deltaTime;
                yield return waitForEndOfFrame;
            }

            // show timeout message

            if (waitingTime >= TIMEOUT_THRESHOLD)
            {
                Log.Info("NATIVE SHARE: TIMEOUT CREATING SCREENSHOT - FILE DOES NOT EXISTS");

                // The timeout text stays up for TIMEOUT_DISPLAY_TIME before the overlay is hidden,
                // and nothing is shared.
                screenshotLoadingText.text = _localizationService.GetText("screenshot_timeout");
                yield return new WaitForSeconds(TIMEOUT_DISPLAY_TIME);
            }

            // do share!

            else
            {
                base.Share(text, screenShotPath);
            }

            // hide the loading screen, whether screenshot was done or not...

            screenshotLoadingScreen.SetActive(false);
        }
    }
}
