/*
 * Drives the level-won screen. A controller pushes values in through setter-only properties and
 * methods: the normal or hard-mode title, the score, the texts and the Facebook button. Button
 * clicks are relayed back out through the four events. Stars are either switched on at once or
 * revealed one by one with sound by a coroutine, which may then chain into the collectibles
 * display. Audio is looked up once in Awake, and every sound call is skipped when it was not
 * found.
 */
using System;
using System.Collections;
using Alsanor.Utils;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace Alsanor.Futurama
{
    public class WonView : RoundEndBaseView, IWonView
    {
        public GameObject normalTitlePanel;
        public TMPro.TextMeshProUGUI titleLabel;

        public GameObject hardModeTitlePanel;
        public TMPro.TextMeshProUGUI hardModeTitleLabel;
        public TMPro.TextMeshProUGUI hardModeSubtitleLabel;

        public TMPro.TextMeshProUGUI nextButtonLabel;
        public TMPro.TextMeshProUGUI bubbleLabel;

        public TMPro.TextMeshProUGUI facebookDescriptionLabel;
        public GameObject facebookButton;

        public Animator[] starAnimations;

        public TMPro.TextMeshProUGUI scoreLabel;

        public WorldBackgroundComponent worldBackgroundComponent;

        /// <summary>
        /// Star reveal timing in seconds: with 3 stars the first flight starts at 1.5, shakes come
        /// at 1.85, 2.7 and 3.55, and the loop ends at 4.05.
        /// </summary>
        const float timeBeforeStart = 1.5f;
        const float timeBeforeShake = 0.35f;
        const float timeBeforeNextStar = 0.5f;

        const string starFlightAnimation = "New";
        const string starOnAnimation = "On";

        readonly int shakeAnimationId = Animator.StringToHash("Shake");

        AudioService _audioService;

        /// <summary>
        /// Each event starts with an empty delegate, so the click handlers can invoke it without a
        /// null check even when nobody has subscribed.
        /// </summary>
        public event Action onNext = delegate { };
        public event Action onRetry = delegate { };
        public event Action onQuit = delegate { };
        public event Action onCollections = delegate { };

        public string objectivesDescriptionText {
            private get;
            set;
        }

        public IList<ObjectiveProgress> progress {
            private get;
            set;
        }

        public string titleText {
            set { titleLabel.text = value; }
        }

        public string hardModeTitleText {
            set { hardModeTitleLabel.text = value; }
        }

        public string hardModeSubtitleText {
            set { hardModeSubtitleLabel.text = value; }
        }

        public string bubbleText {
            set { bubbleLabel.text = value; }
        }

        public string nextButtonText {
            set { nextButtonLabel.text = value; }
        }

        public string faceBookDescriptionText {
            set { facebookDescriptionLabel.text = value; }
        }

        /// <summary>
        /// Both panels are set together, so exactly one title panel is active.
        /// </summary>
        public bool showHardModeTitle {
            set {
                normalTitlePanel.SetActive(!value);
                hardModeTitlePanel.SetActive(value);
            }
        }

        void Awake()
        {
            
            // The Services object may be absent. _audioService then stays null, which is why every
            // Play call below is guarded.
            GameObject services = GameObject.FindGameObjectWithTag("Services");
            if(services != null) {
                _audioService = services.GetComponent<AudioService>();
            }

            InitCollectibles();
        }

        public void OnNext()
        {
            onNext();
        }

        public void OnRetry()
        {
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

        public void SetWorld(string worldId)
        {
            worldBackgroundComponent.SetWorld(worldId);
        }

        public void SetStars(int value, bool animate)
        {
            // The win sound plays on every call, animated or not. Without animation, the first
            // value stars are activated and triggered straight to their lit state and the rest are
            // hidden; with value 2 and three animators, stars 0 and 1 show and star 2 is hidden.
            if(_audioService != null) _audioService.Play(AudioId.LevelWon, CharacterId.Default);
            if(animate) {
                StartCoroutine(DoAnimateStars(value));
            } else {
                for(int i = 0; i < starAnimations.Length; i++) {
                    if(i < value) {
                        starAnimations[i].gameObject.SetActive(true);
                        starAnimations[i].SetTrigger(starOnAnimation);
                    } else {
                        starAnimations[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        public void SetFacebookButtonActive(bool active)
        {
            facebookButton.SetActive(active);
        }

        IEnumerator DoAnimateStars(int value)
        {
            yield return new WaitForSeconds(timeBeforeStart);

            for(int i = 0; i < value; i++) {
                // Each star triggers its flight, waits before shaking, and plays the star sound,
                // passing the index i.
                var animator = starAnimations[i].GetComponent<Animator>();
                animator.SetTrigger(starFlightAnimation);

                yield return new WaitForSeconds(timeBeforeShake);
                animator.SetTrigger(shakeAnimationId);
                if(_audioService != null) _audioService.Play(AudioId.VictoryStar, CharacterId.Default, i);

                yield return new WaitForSeconds(timeBeforeNextStar);
            }

            // This runs after the last star's wait, so the collectibles appear at the end of the
            // star sequence.
            if(_collectionProgressActive) {
                yield return AnimateShowCollectibles(0.5f);
            }
        }

        public void SetCharacter(string name, string nameTranslation, string skin, CharacterExpression expression)
        {
            if(characterComponent != null) {
                // The expression argument is not used; a fixed win-screen pose key and an empty
                // string are passed instead.
                characterComponent.SetCharacter(name, nameTranslation, "CompanionWinScreen_1", string.Empty, skin);
            } else {
                Log.Warning("Missing Character Component !");
            }
        }

        public void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars)
        {
            // animate and stars are ignored, so the label is set immediately.
            SetScore(value, prefixText, thousandsSeparator);
        }

        void SetScore(int value, string prefixText, string thousandsSeparator)
        {
            scoreLabel.text = prefixText + " " + NumberHelpers.FormatWithThousandsSeparator(value, thousandsSeparator);
        }
    }
}
