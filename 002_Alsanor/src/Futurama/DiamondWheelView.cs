/*
 * Drives a prize-wheel window. Setup fills the wheel's prize labels and chooses between the live
 * wheel and a timer placeholder by ad status. It also resets the speech bubble and passes jackpot
 * data to the JackpotProgressView. BeginSpinWheel stores a prize index and forwards it to the
 * wheel; when the wheel reports the spin end, OnSpinEnd looks that index up in the prize list kept
 * from Setup, so Setup must run before any spin ends. Show and Hide fire Animator triggers and
 * keep isAnimating set while a show or hide animation is waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class DiamondWheelView:WireableView, ISpinView
    {
        /// <summary>
        /// The component that actually spins; its onApplyReward and onSpinEnd are subscribed in
        /// Awake and released in OnDestroy.
        /// </summary>
        public AdSpinWheel wheel;
        /// <summary>
        /// Shown in place of the wheel whenever SetWheelActive(false) hides it; Setup clears its
        /// label.
        /// </summary>
        public GameObject timerWheel;
        public TextMeshProUGUI timerWheelLabel;
        public TextMeshProUGUI devilLabel;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI titleAdditionLabel;
        public TextMeshProUGUI buttonLabel;
        public Button spinButton;
        public Button toggleWheelButton;
        public Material spinButtonLockedMaterial;
        public TextMeshProUGUI spinButtonLabel;
        
        /// <summary>
        /// Targets the won prize is sent towards: cash uses the cash target, unlimited lives the
        /// lives target, and every other supported reward, as well as jackpot prizes, the boost
        /// target.
        /// </summary>
        public GameObject prizeEndPositionCash;
        public GameObject prizeEndPositionLives;
        public GameObject prizeEndPositionBoost;

        public JackpotProgressView jackpotProgressView;

        /// <summary>
        /// OnSpinEnd passes one of these to the wheel according to the won reward type; prizeCash
        /// also serves as the fallback for unknown types.
        /// </summary>
        public GameObject prizeDoomba;
        public GameObject prizeSuperSloom;
        public GameObject prizeSpheroboom;
        public GameObject prizeCash;
        public GameObject prizeLives;
        public GameObject prizeCardPack;
        public GameObject prizeCardPackPremium;
        public GameObject prizeBoosterPack;
        public GameObject prizeFreeSpin;

        /// <summary>
        /// Receives the cash quantity, but is enabled only when the won cash prize is marked
        /// special.
        /// </summary>
        public TextMeshProUGUI prizeCashLabel;
        public TextMeshProUGUI spinPriceLabel;
        public TextMeshProUGUI jackpotRewardQuantityLabel;
        
        /// <summary>
        /// Every label in this array gets the same text from unlimitedLivesMinutesText.
        /// </summary>
        public TextMeshProUGUI[] unlimitedLivesMinutesLabels;
        public Animation headLineLightsAnim;
        public RectTransform speechbubble;
        public RectTransform speechbubbleArrow;

        /// <summary>
        /// Both lists are indexed by jackPotPrizeIndex in RefreshJackpotBar: only that entry of
        /// jackpotPrizes stays active, and animatingJackpotPrizes supplies the object the wheel
        /// animates.
        /// </summary>
        public List<GameObject> jackpotPrizes;
        public List<GameObject> animatingJackpotPrizes; 

        public event Action onSpinButtonPressed = delegate { };
        public event Action onSpinEnd = delegate { };
        /// <summary>
        /// Unlike the other events this one starts with no handler, so something must subscribe
        /// before the wheel applies a reward.
        /// </summary>
        public event Action onApplyReward;
        public event Action onClose = delegate { };
        public event Action onSwitchWheel = delegate { };

        /// <summary>
        /// Stored by Setup and indexed with _prizeId in OnSpinEnd, so it must be set and contain
        /// that index before a spin ends.
        /// </summary>
        List<Settings.AdSpin.Prize> _prizes;
        int _prizeId;

        Animator _animator;
        /// <summary>
        /// True only while AnimateShow or AnimateHide is waiting for its Animator state; Show
        /// clears it because it stops those coroutines.
        /// </summary>
        bool _isAnimating;

        /// <summary>
        /// Shows the bubble arrow. If the bubble is at zero scale, as Setup leaves it, or is still
        /// growing (x below 1), it tweens to (1,1,0) over 0.2 s; at full size it plays a short
        /// inward punch instead. Only then is the text replaced.
        /// </summary>
        public string devilText
        {
            set
            {
                speechbubbleArrow.gameObject.SetActive(true);
                if(speechbubble.localScale == Vector3.zero)
                {
                    speechbubble.DOScale(new Vector3(1,1,0),0.2f);
                }
                else if(speechbubble.localScale.x < 1.0f)
                {
                    speechbubble.DOScale(new Vector3(1,1,0),0.2f);
                }
                else
                {
                    speechbubble.DOPunchScale(new Vector3(-0.5f,-0.5f,0.0f),0.35f,0,1.0f);
                }
                devilLabel.text =  value;
            }
        }

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string titleAdditionText
        {
            set { titleAdditionLabel.text = value; }
        }

        public string buttonText
        {
            set { buttonLabel.text = value; }
        }

        public string unlimitedLivesMinutesText
        {
            set
            {
                foreach (var label in unlimitedLivesMinutesLabels)
                {
                    label.text = value;
                }
            }
        }

        public string trackingType
        {
            get
            {
                return "d_wheel";
            }
        }

        public int spinPrice
        {
            set
            {
                spinPriceLabel.text = value.ToString();
            }
        }

        public Button switchWheelButton
        {
            get { return toggleWheelButton; }
            set { toggleWheelButton = value; }
        }
        
        public Button wheelSpinButton
        {
            get { return spinButton; }
            set { spinButton = value; }
        }

        public AdSpinWheel wheelObject
        {
            get { return wheel; }
        }

        public bool isAnimating
        {
            get { return _isAnimating; }
        }

        /// <summary>
        /// The Animator is optional here; every later use checks it for null.
        /// </summary>
        void Awake()
        {
            wheel.onApplyReward += OnApplyReward;
            wheel.onSpinEnd += OnSpinEnd;

            _animator = GetComponent<Animator>();
        }

        void OnDestroy()
        {
            wheel.onApplyReward -= OnApplyReward;
            wheel.onSpinEnd -= OnSpinEnd;
        }

        /// <summary>
        /// The spin button and the wheel are enabled only when the status is AdsAvailable;
        /// otherwise the timer wheel shows. Prizes past the shorter of the wheel's icon and label
        /// arrays are logged and get no label: with 9 prizes and 8 labels, index 8 is logged. The
        /// full list is still kept for OnSpinEnd.
        /// </summary>
        public void Setup(SpinWindowView.ViewData data, bool eventActive, bool diamondWheelEnabled)
        {
            SetSpinButtonActive(data.status == GetAdSpinStatus.Status.AdsAvailable);
            SetWheelActive(data.status == GetAdSpinStatus.Status.AdsAvailable);
            SetTimerText(string.Empty);

            for (var i = 0; i < data.prizes.Count; ++i)
            {
                if (i < wheel.prizeIcons.Length && i < wheel.prizeLabels.Length)
                {
                    wheel.prizeLabels[i].text = data.prizes[i].quantity.ToString();
                }
                else
                {
                    Log.ErrorFormat("DIAMOND SPIN : PRIZE LABEL MISSING FOR PRIZE = {0}", i);
                }
            }
            _prizes = data.prizes;

            wheel.SetupEventLabels(eventActive);
            
            // Zero scale makes the next devilText assignment grow the bubble rather than punch it.
            speechbubble.localScale = Vector3.zero;
            speechbubbleArrow.gameObject.SetActive(false);
            devilLabel.text = string.Empty;

            jackpotProgressView.Setup(data.jackpotData, eventActive);
        }

        /// <summary>
        /// The bar animation runs as a coroutine on this view and is skipped while the bar's object
        /// is inactive. When a jackpot prize is present, its animating object is sent to the boost
        /// target. Only the jackpotPrizes entry at jackPotPrizeIndex is shown, with the quantity
        /// text; all others are hidden.
        /// </summary>
        public void RefreshJackpotBar(JackpotProgressView.JackpotViewData data)
        {
            if (jackpotProgressView.gameObject.activeSelf && jackpotProgressView.gameObject.activeInHierarchy)
            {
                StartCoroutine(jackpotProgressView.DoAnimateProgress(data));
            }

            if (data.jackpotPrize != null)
            {
                wheel.AnimateJackpotReward(animatingJackpotPrizes[data.jackPotPrizeIndex], prizeEndPositionBoost.transform.position, false, true, true);
            }

            for (int index = 0; index < jackpotPrizes.Count; index++)
            {
                if (index == data.jackPotPrizeIndex)
                {
                    jackpotPrizes[index].gameObject.SetActive(true);
                    jackpotRewardQuantityLabel.text = data.jackpotQuantity;
                }
                else
                {
                    jackpotPrizes[index].gameObject.SetActive(false);
                }
            }
        }

      
        /// <summary>
        /// The button is disabled before the event is raised, so a second press cannot start
        /// another spin; SetSpinButtonActive turns it back on.
        /// </summary>
        public void OnSpinButtonPressed()
        {
            spinButton.enabled = false;
            onSpinButtonPressed();
        }

        /// <summary>
        /// The wheel is reset only when it is about to be shown; the timer placeholder always takes
        /// the opposite state, and the headline lights follow the wheel.
        /// </summary>
        public void SetWheelActive(bool active)
        {
            if (active)
            {
                wheel.Reset();
            }

            wheel.gameObject.SetActive(active);
            timerWheel.SetActive(!active);
            
            headLineLightsAnim.enabled = active;
        }

        public void OnClose()
        {
            onClose();
        }

        /// <summary>
        /// The index must be valid for the prize list given to Setup, because OnSpinEnd reads
        /// _prizes at it.
        /// </summary>
        public void BeginSpinWheel(int prizeId)
        {
            _prizeId = prizeId;
            wheel.BeginSpinWheel(prizeId);
        }

        /// <summary>
        /// Maps the won type to a prize object and target. For example, a Doomba prize uses
        /// prizeDoomba and the boost target, while an unsupported type falls back to the cash
        /// object and target and logs an error. The last argument to SetAnimatingPrize is true for
        /// card packs and boosts. onSpinEnd is raised only after the wheel has its animating prize.
        /// </summary>
        void OnSpinEnd()
        {
            Vector3 prizeEndPosition;
            Settings.AdSpin.Prize prizeWon = _prizes[_prizeId];
            GameObject prizeWonPrefab = null;

            switch (prizeWon.type)
            {
                case RewardId.Cash:
                    prizeWonPrefab = prizeCash;
                    prizeEndPosition = prizeEndPositionCash.transform.position;
                    prizeCashLabel.text = prizeWon.quantity.ToString();
                    prizeCashLabel.enabled = prizeWon.isSpecial;
                    break;

                case RewardId.UnlimitedLives:
                    prizeWonPrefab = prizeLives;
                    prizeEndPosition = prizeEndPositionLives.transform.position;
                    break;

                case RewardId.Doomba:
                    prizeWonPrefab = prizeDoomba;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                case RewardId.BoosterPack:
                    prizeWonPrefab = prizeBoosterPack;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                case RewardId.Spheroboom:
                    prizeWonPrefab = prizeSpheroboom;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                case RewardId.Superslurm:
                    prizeWonPrefab = prizeSuperSloom;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                case RewardId.RegularPack:
                    prizeWonPrefab = prizeCardPack;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                case RewardId.PremiumPack:
                    prizeWonPrefab = prizeCardPackPremium;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                case RewardId.FreeCashSpin:
                    prizeWonPrefab = prizeFreeSpin;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;

                default:
                    prizeWonPrefab = prizeCash;
                    prizeEndPosition = prizeEndPositionCash.transform.position;
                    Log.ErrorFormat("DIAMOND SPIN : UNSUPPORTED REWARD FOUND {0}", prizeWon.type);
                    break;
            }

            wheel.SetAnimatingPrize(
                prizeWonPrefab,
                prizeEndPosition,
                prizeWon.isSpecial,
                prizeWon.type.IsCardPack() || prizeWon.type.IsBoost()
                );

            onSpinEnd();
        }

        void OnApplyReward()
        {
            onApplyReward();
        }

        public void OnSwitchWheel()
        {
            onSwitchWheel();
        }

        /// <summary>
        /// Stopping all coroutines keeps a pending AnimateHide from deactivating the object after
        /// it is shown again. Without animation, the InstantShow trigger fires only if an Animator
        /// exists.
        /// </summary>
        public void Show(bool animate)
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            _isAnimating = false;
            if (animate)
            {
                StartCoroutine(AnimateShow());
            }
            else if (_animator != null)
            {
                _animator.SetTrigger("InstantShow");
            }
        }
        
        /// <summary>
        /// Animation is used only when the object is active, since Unity cannot start a coroutine
        /// on an inactive object; otherwise the object is deactivated at once.
        /// </summary>
        public void Hide(bool animate)
        {
            if (gameObject != null)
            {
                if (animate && gameObject.activeInHierarchy && gameObject.activeSelf)
                {
                    StopAllCoroutines();
                    StartCoroutine(AnimateHide());
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Waits for the length of the current state on Animator layer 0, read in the same frame
        /// the trigger is set, and then clears isAnimating. Without an Animator it does nothing.
        /// </summary>
        IEnumerator AnimateShow()
        {
            if (_animator != null)
            {
                _isAnimating = true;
                
                _animator.SetTrigger("Show");

                var animationDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
                
                yield return new WaitForSeconds(animationDuration);

                _isAnimating = false;
            }
        }
        
        /// <summary>
        /// After the same wait as AnimateShow, it deactivates the object whether or not an Animator
        /// exists.
        /// </summary>
        IEnumerator AnimateHide()
        {
            if (_animator != null)
            {
                _isAnimating = true;
                
                _animator.SetTrigger("Hide");
                
                var animationDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
                
                yield return new WaitForSeconds(animationDuration);
                
                _isAnimating = false;
            }
          
            gameObject.SetActive(false);
        }

        public void SetTimerText(string text)
        {
            timerWheelLabel.text = text;
        }

        /// <summary>
        /// Disabling the Button component stops clicks. The locked material and the hidden label
        /// show that state, and null restores the Image's default material.
        /// </summary>
        public void SetSpinButtonActive(bool active)
        {

            spinButton.enabled = active;
            spinButton.GetComponent<Image>().material = active ? null : spinButtonLockedMaterial;
            
            spinButtonLabel.gameObject.SetActive(active);
        }
    }
}
