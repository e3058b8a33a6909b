/*
 * Cycles localized hint lines on the app's start-up loading screen and keeps its layout matched to
 * the screen orientation. Awake registers the screen's localization context and language before
 * Start reads any text, so the title keys can be found. Start collects the numbered titles once
 * and passes them through Shuffle. Each frame Update first re-lays out the view if the orientation
 * changed, then counts down a delay and, when it runs out, shows the next title and restarts the
 * timer, wrapping to the first title after the last.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Alsanor.Localizations;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    [RequireComponent(typeof(LocalizationService))]
    public class AppStartLoadingView : MonoBehaviour
    {
        #region constants
        
        /// <summary>
        /// Title keys are this prefix plus an index from 0, looked up in order by Start.
        /// </summary>
        private const string LOCALIZATION_KEY_BASE = "loading_title_";
        /// <summary>
        /// Upper bound on how many numbered title keys Start probes.
        /// </summary>
        private const int MAX_TITLES_TO_DISPLAY = 20;
        /// <summary>
        /// Name under which the inspector's localization data is registered with the service.
        /// </summary>
        private const string LOCALIZATION_CONTEXT = "loadingScreenText";
        /// <summary>
        /// Seconds each title stays on screen; the first title waits only half this.
        /// </summary>
        private const float TEXT_DISPLAY_DURATION = 4.0f;
        
        #endregion
        
        #region Inspector
        
        public TextMeshProUGUI textLabel;
        public RectTransform introScreen;
        public RectTransform skyGradientTexture;
        public LocalizationSerializableDataV1 localizationData;
        
        #endregion
        
        #region private members
        
        private LocalizationService _localizationService;
        private List<string> _titles = new List<string>();
        private int _currentTitle;
        private float _currentDelay;
        /// <summary>
        /// Orientation the current layout was built for; Update compares against it to detect
        /// rotation.
        /// </summary>
        private ScreenOrientation _currentOrientation;
        
        #endregion
        
        private void Awake()
        {
            // Guaranteed to exist by the RequireComponent attribute on the class.
            _localizationService = GetComponent<LocalizationService>();
            _currentOrientation = Screen.orientation;
            // Runs before Start clears the label, so the first layout pass re-renders whatever
            // text the label starts with.
            SetupLayout(_currentOrientation);
            if (_localizationService != null && localizationData != null)
            {
                _localizationService.AddContext(LOCALIZATION_CONTEXT, localizationData.GetAsLocalizationContext());
                // Must run after AddContext so the loading-screen strings resolve in the chosen
                // language.
                _localizationService.SetLanguage(_localizationService.GetSystemOrDefaultLanguage(), false);
            }
        }

        // Use this for initialization
        void Start()
        {
            textLabel.text = string.Empty;
            // Halving the first delay makes the first title appear after 2 seconds, then every 4
            // seconds.
            _currentDelay = TEXT_DISPLAY_DURATION / 2.0f;
            // Probing stops at the first missing key: if keys 0 to 4 exist and 5 does not, five
            // titles load even if key 7 exists.
            for (int i = 0; i < MAX_TITLES_TO_DISPLAY; i++)
            {
                string key = LOCALIZATION_KEY_BASE + i;
                if ( _localizationService.HasKey(key)){
                    _titles.Add( _localizationService.GetText(key) );
                }
                else
                {
                    break;
                }
            }
            _titles.Shuffle();
        }
        
        /// <summary>
        /// Setup view for given orientation.
        /// </summary>
        private void SetupLayout(ScreenOrientation orientation)
        {
            // Only the two landscape values pick the landscape layout; Unknown, both portrait
            // values and any other value get the portrait layout.
            switch (orientation)
            {
                case ScreenOrientation.Unknown:
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                    SetupPortraitLayout();
                    break;
                case ScreenOrientation.LandscapeLeft:
                case ScreenOrientation.LandscapeRight:
                    SetupLandscapeLayout();
                    break;
                default:
                    SetupPortraitLayout();
                    break;
            }
        }
        
        private void SetupPortraitLayout()
        {
            introScreen.localScale = new Vector3(1f, 1f, 1f);
            // Only x changes; the y position set in the scene is kept.
            introScreen.anchoredPosition = new Vector2(-150f, introScreen.anchoredPosition.y);
            var size = skyGradientTexture.sizeDelta;
            // Width is kept and only the sky gradient's height changes per orientation.
            skyGradientTexture.sizeDelta = new Vector2(size.x, 1967f);
            // Reassigning the same text and forcing a mesh update makes TextMeshPro regenerate the
            // label geometry after the scale change.
            textLabel.text = textLabel.text;
            textLabel.ForceMeshUpdate();
        }
        
        private void SetupLandscapeLayout()
        {
            // Scaling by 1.78 enlarges the intro screen for landscape; the portrait layout resets
            // the scale to 1.
            introScreen.localScale = new Vector3(1.78f, 1.78f, 1.78f);
            introScreen.anchoredPosition = new Vector2(0f, introScreen.anchoredPosition.y);
            var size = skyGradientTexture.sizeDelta;
            skyGradientTexture.sizeDelta = new Vector2(size.x, 833.0f);
            textLabel.text = textLabel.text;
            textLabel.ForceMeshUpdate();
        }
        
        // Update is called once per frame
        void Update()
        {
            // Orientation is checked every frame, even while a title is still counting down.
            ScreenOrientation currentOrientation = Screen.orientation;
            if (currentOrientation != _currentOrientation)
            {
                _currentOrientation = currentOrientation;
                SetupLayout(_currentOrientation);
            }
            if (_currentDelay > 0f)
            {
                _currentDelay -= Time.deltaTime;
                // Returning here leaves the current title up until the delay reaches zero or
                // below.
                return;
            }
            // With no titles loaded the delay stays at or below zero and the label stays empty.
            if (_titles.Count > 0)
            {
                // Wraps the index: with 3 titles the order is 0, 1, 2, 0, 1, …
                if (_currentTitle >= _titles.Count)
                {
                    _currentTitle = 0;
                }
                textLabel.text = _titles[_currentTitle];
                _currentTitle++;
                _currentDelay = TEXT_DISPLAY_DURATION;
            }
        }
    }
}
