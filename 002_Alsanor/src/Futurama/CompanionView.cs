/*
 * Presents the companion character: slides its container on and off the screen, loads the
 * character's Spine prefab and maps companion states to start, idle, power, celebration and lose
 * animations. It also drives the activate button, the progress view and a speech bubble.
 * InstatiateCharacter builds a cache of animation names per known key, which every animation
 * helper reads, so animations are silently skipped until a character is loaded. Init places the
 * view off-screen and hidden; Show tweens it in and only then lets UpdateState change animations;
 * Hide tweens it out. Button presses reach listeners through the activateCompanion and
 * cancelCompanion events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using TMPro;
using Alsanor.Utils;

namespace Alsanor.Futurama {
    public class CompanionView : WireableView, ICompanionView {
        /// <summary>
        /// Indices into KNOWN_ANIMATION_KEYS and _animationKeyCache; each must equal the position
        /// of its key in that array.
        /// </summary>
        private const int IDLE_TO_POWER_IDLE = 0;
        private const int POWER_IDLE = 1;
        private const int IDLE = 2;
        private const int POWER_EXECUTE = 3;
        private const int CELEBRATION = 4;
        private const int START = 5;
        private const int HIDDEN = 6;
        private const int LOSE = 7;

        //public
        public int tweenStartPosition;

        public CompanionProgressView progressView;
        public CompanionButtonView activateButton;
        public GameObject closeButton;
        public GameObject characterContainer;
        public BubbleView bubbleView;
        public GameObject companionBubble;
        public TextMeshProUGUI companionBubbleLabel;
        public TextMeshProUGUI companionScoreLabel;
        public Animation companionScoreAnimation;
        public GameObject tutorialFinger;

        private SkeletonAnimation _companionAnimation;
        private readonly string[] KNOWN_ANIMATION_KEYS = new string[8]{"CompanionMainIdleToPowerIdle", "CompanionPowerIdle", "CompanionMainIdle", 
            "CompanionPowerExecute", "CompanionCelebration", "CompanionStart",
            "CompanionHidden", "CompanionLose"};

        /// <summary>
        /// Last state given to UpdateState; animation transitions are chosen by comparing it with
        /// the new state.
        /// </summary>
        private CompanionState currentState;

        //private
        private bool _visible;

        /// <summary>
        /// Set once the slide-in has finished and queued the start animation; until then
        /// UpdateState leaves animations alone.
        /// </summary>
        private bool _showFinished;
        /// <summary>
        /// One list per known key holding the numbered variations found on the skeleton, e.g.
        /// CompanionMainIdle_1 and CompanionMainIdle_2; an entry stays null when no variation
        /// exists.
        /// </summary>
        private System.Collections.Generic.List<string>[] _animationKeyCache = null;

        public event Action activateCompanion;

        public event Action cancelCompanion;

        public int celebrationAnimationsCount { 
            get { 
                // Reports 0 before a character is loaded or when it has no celebration variation.
                if (_animationKeyCache != null && _animationKeyCache.Length > CELEBRATION) {
                    return _animationKeyCache[CELEBRATION] != null ? _animationKeyCache[CELEBRATION].Count : 0;
                }
                return 0;
            }
        }

        public void Init(bool isBossBattle)
        {
            // tweenStartPosition is the off-screen y; the container is moved there and
            // deactivated, and both flags are cleared so the next Show slides it in.
            var pos = gameObject.transform.localPosition;
            pos.y = tweenStartPosition;
            gameObject.SetActive(false);
            gameObject.transform.localPosition = pos;

            _visible = false;
            _showFinished = false;

            // In boss battles the progress view and the bubble stay hidden.
            progressView.gameObject.SetActive(!isBossBattle);
            companionBubble.SetActive(!isBossBattle);
            tutorialFinger.SetActive(false);
        }

        GameObject LoadAnimatedCharacter(CharacterId characterId) {
            // With no object tagged "Services" this returns null and no character is created.
            var foundTag = GameObject.FindGameObjectWithTag("Services");
            if (foundTag != null) {
                // The prefab path is built from the character id's name under Prefabs/Characters.
                var path = string.Format ("Prefabs/Characters/{0}", characterId.ToString ());
                PrefabService ps = foundTag.GetComponent<PrefabService> ();
                return ps.GetInstance (path);
            }
            return null;
        }

        public void InstatiateCharacter (CharacterId characterId, string skin) {
            var characterGO = LoadAnimatedCharacter (characterId);
            if (characterGO != null) {
                characterGO.transform.SetParent (characterContainer.transform);
                characterGO.transform.localScale = Vector3.one;
                characterGO.transform.localPosition = Vector3.zero;
                _companionAnimation = characterGO.GetComponent<SkeletonAnimation>();
                if (!string.IsNullOrEmpty(skin)) {
                    // A skin that cannot be set is only logged; loading and the animation cache
                    // still go ahead.
                    try {
                        _companionAnimation.Skeleton.SetSkin (skin);
                    } catch {
                        Log.ErrorFormat("CHARACTER: Skin {0} not found", skin);
                    }
                }

                _animationKeyCache = new System.Collections.Generic.List<string>[KNOWN_ANIMATION_KEYS.Length];
                // For each key, probes names numbered from _1 and stops at the first missing
                // number: with _1 and _2 on the skeleton and no _3 the list gets two entries,
                // while a gap at _2 would also drop _3.
                for (int i = 0; i < KNOWN_ANIMATION_KEYS.Length; ++i) {
                    int variationIndex = 1;
                    var key = KNOWN_ANIMATION_KEYS [i] + "_" + variationIndex;
                    Spine.Animation animation = null;
                    while ((animation = _companionAnimation.skeleton.data.FindAnimation(key)) != null) {
                        if (_animationKeyCache[i] == null) {
                            _animationKeyCache [i] = new System.Collections.Generic.List<string> ();
                        }
                        _animationKeyCache [i].Add (animation.name);
                        variationIndex++;
                        key = KNOWN_ANIMATION_KEYS [i] + "_" + variationIndex;
                    }
                }
            }
        }

        public void UpdateState(CompanionState newState, bool showFinger) {
            // so the start animation isn't overwritten by another animation call
            if (_showFinished) {
                // Entering Ready from Charging, None or Lose plays the transition into power idle,
                // with the looping power idle queued 0.666 seconds after it.
                if (currentState == CompanionState.Charging && newState == CompanionState.Ready || currentState == CompanionState.None && newState == CompanionState.Ready || currentState == CompanionState.Lose && newState == CompanionState.Ready) {
                    SetAnimationIfAvailable(IDLE_TO_POWER_IDLE, false);
                    AddAnimationIfAvailable(POWER_IDLE, true, 0.666f);
                }
                else if (currentState == CompanionState.Activated && newState == CompanionState.None) {
                    SetAnimationIfAvailable(POWER_EXECUTE, false);
                    AddIdleAnimation ();
                }
                else if (currentState != CompanionState.Celebrating && newState == CompanionState.Celebrating) {
                    SetAnimationIfAvailable(CELEBRATION, false);
                }
                else if (newState == CompanionState.Lose) {
                    SetAnimationIfAvailable(LOSE, false);
                }
                else if (currentState != CompanionState.Charging && newState == CompanionState.Charging) {
                    SetAnimationIfAvailable(IDLE, true);
                }
            }

            // The button, the stored state and the finger update even during the slide-in; only
            // animations wait for _showFinished.
            UpdateButton(newState);

            currentState = newState;
            tutorialFinger.SetActive(showFinger);
        }

        /// <summary>
        /// index picks a celebration variation; an index past the variations found plays nothing
        /// new, but the follow-up idle is still queued.
        /// </summary>
        public void PlayCelebrationAnimation(int index) {
            SetAnimationIfAvailable(CELEBRATION, false, index);
            if (currentState == CompanionState.Ready) {
                AddAnimationIfAvailable(POWER_IDLE, true, 0.666f);
            }
            else {
                AddAnimationIfAvailable(IDLE, true, 3.333f);
            }
        }

        public void ShowProgress(float progress) {
            // The button is enabled only in Ready, Charging and None, and disabled in any other
            // state.
            bool enabled = currentState == CompanionState.Ready || currentState == CompanionState.Charging || currentState == CompanionState.None;
            activateButton.ToggleEnabledState(enabled);

            // show companion progress as fill of circle
            progressView.SetProgress(progress);
        }

        /// <summary>
        /// Tweens the local y from startValue to endValue with the easing equation after delay
        /// seconds, then activates the container unless it ended at tweenStartPosition, and calls
        /// onFinished. Equal start and end values return at once, so neither the activation change
        /// nor onFinished happens.
        /// </summary>
        IEnumerator AnimateContainer(float duration, float startValue, float endValue, EquationDelegate equation, float delay = 0f, Action onFinished = null) {
            if (startValue == endValue)
                yield break;

            var diff = endValue - startValue;
            var t = 0f;

            Vector3 pos = gameObject.transform.localPosition;
            var loopdelay = new WaitForEndOfFrame();
            yield return new WaitForSeconds(delay);
            while (t < duration) {
                // The equation gets elapsed time, total duration, start 0 and change diff, so it
                // yields the eased offset that is added to startValue.
                pos.y = startValue + equation (t, duration, 0f, diff);
                gameObject.transform.localPosition = pos;
                t += Time.deltaTime;
                yield return loopdelay;
            }
            pos.y = endValue;
            gameObject.transform.localPosition = pos;
            // Ending at the off-screen y, as Hide does, deactivates the object; ending anywhere
            // else keeps it active.
            var isOutOfScreen = endValue == tweenStartPosition;
            gameObject.SetActive(!isOutOfScreen);
            if (onFinished != null)
                onFinished();
        }

        public void DisableCompanionButton() {
            activateButton.ToggleEnabledState(false);
        }

        void UpdateButton(CompanionState buttonState) {
            // Only Ready shows and enables the button; the pressed image replaces the normal one
            // only while Activated.
            if (buttonState == CompanionState.Ready) {
                activateButton.Show();
            }
            activateButton.ActivateButton(buttonState == CompanionState.Ready);
            
            activateButton.buttonImagePressed.enabled = buttonState == CompanionState.Activated;
            activateButton.buttonImage.enabled = buttonState != CompanionState.Activated;
        }

        public void SetEventActive(bool active) {
            activateButton.SetEventActive(active);
        }

        public void HideButton() {
            activateButton.Hide();
        }

        public void ShowBubble(bool visibility, string text, bool cancelable) {
            companionBubbleLabel.text = text;
            closeButton.SetActive(cancelable);
            companionBubble.SetActive(visibility);
            bubbleView.SetVisibility(visibility);
        }

        public void Show() {
            // _visible is true from Show until Hide, so a second Show while visible does not
            // restart the slide-in.
            if (!_visible) {
                _showFinished = false;

                // Stops a running slide-out, which would otherwise deactivate the object when it
                // ends after this slide-in.
                StopAllCoroutines();

                // hidden animation - no loop
                SetAnimationIfAvailable(HIDDEN, false);

                gameObject.SetActive(true);
                // When the slide-in ends, the start animation plays and leads into power idle if
                // the companion is Ready or Activated, otherwise into the idle queue.
                Action onFinished = () => {
                    if (currentState == CompanionState.Ready || currentState == CompanionState.Activated) {
                        SetAnimationIfAvailable(START, false);
                        AddAnimationIfAvailable(IDLE_TO_POWER_IDLE, false);
                        AddAnimationIfAvailable(POWER_IDLE, true);
                    }
                    else {
                        SetAnimationIfAvailable(START, false);
                        AddIdleAnimation ();
                    }
                    _showFinished = true;
                };
                StartCoroutine(AnimateContainer(.5f, tweenStartPosition, 0f, Equations.CubicEaseOut, 0f, onFinished));
                _visible = true;
            }
        }

        public void Hide() {
            // Tweens out only when the container is above its off-screen y, always starting the
            // tween from y 0; the flags are cleared either way.
            if (gameObject.transform.localPosition.y > tweenStartPosition) {
                StopAllCoroutines();
                StartCoroutine(AnimateContainer (.5f, 0f, tweenStartPosition, Equations.CubicEaseIn));
            }
            _visible = false;
            _showFinished = false;
        }

        public void ShowCompanionScoreEffect(int score) {
            companionScoreLabel.text = score.ToString();
            companionScoreAnimation.Rewind();
            companionScoreAnimation.Play();
        }
        #region ICompanionView implementation
        /// <summary>
        /// The event is invoked directly, so at least one listener must be subscribed.
        /// </summary>
        public void OnActivate() {
            activateCompanion (); 
        }

        public void OnCancel() {
            // The activate button is shown again before listeners hear of the cancel.
            activateButton.Show ();
            cancelCompanion ();
        }
        #endregion

        #region ICompanionView implementation

        public CompanionProgressView companionProgressView {
            get {
                return progressView;
            }
        }
        #endregion

        private void AddIdleAnimation()
        {
            // With more than one idle variation, queues five one-shot idles, one picked at random
            // from the second variation and the rest from the first, then the looping first idle:
            // idx 3 gives 1, 1, 1, 2, 1, then 1 looped.
            if (_animationKeyCache != null && _animationKeyCache[IDLE] != null && _animationKeyCache[IDLE].Count > 1) {
                var idx = SeededRandom.NextInt (5);
                for (int i = 0; i < 5; ++i) {
                    if (i == idx) {
                        AddAnimationIfAvailable(IDLE, false, 0f, 1);
                    }
                    else {
                        AddAnimationIfAvailable(IDLE, false);
                    }
                }
            }
            AddAnimationIfAvailable(IDLE, true);
        }

        void SetAnimationIfAvailable(int animationIndex, bool loop = false, int index = 0) {
            // Without a loaded character nothing plays; an index past the variations found also
            // plays nothing.
            if (_companionAnimation == null) {
                return;
            }
            var cache = _animationKeyCache [animationIndex];
            if (cache != null && index < cache.Count) {
                var animation = _companionAnimation.skeleton.data.FindAnimation(cache[index]);
                if (animation != null) {
                    _companionAnimation.state.SetAnimation(0, animation, loop);
                }
            }
        }

        void AddAnimationIfAvailable(int animationIndex, bool loop = false, float delay = 0f, int index = 0) {
            if (_companionAnimation == null) {
                return;
            }
            // Same lookup as SetAnimationIfAvailable, but queues on track 0 behind the current
            // entry with the given delay instead of replacing it.
            var cache = _animationKeyCache [animationIndex];
            if (cache != null && index < cache.Count) {
                var animation = _companionAnimation.skeleton.data.FindAnimation(cache[index]);
                if (animation != null) {
                    _companionAnimation.state.AddAnimation(0, animation, loop, delay);
                }
            }
        }

        void OnDestroy()
        {
            // Clearing the reference makes the animation helpers return early after destruction.
            _companionAnimation = null;
        }
    }
}
