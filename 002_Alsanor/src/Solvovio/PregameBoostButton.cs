/*
 * Shows a pre-game boost button in one of four states, plus a counter area that shows either a
 * count, a buy badge or a countdown for unlimited use. Refresh copies a Data snapshot into private
 * fields, switches the state objects and the free container, and then calls UpdateCounter.
 * UpdateCounter reads those same fields, so it must run after they are set. A press sends the
 * boost type and the button's world position to onButtonPressed subscribers.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Solvovio{
    public class PregameBoostButton : MonoBehaviour{


        public GameObject lockedButtonState;
        public GameObject activatedButtonState;
        public GameObject unlockedButtonState;
        public GameObject deactivatedButtonState;
        public GameObject freeContainer;
        public TextMeshProUGUI freeLabel;
        public TextMeshProUGUI counterText;

        public GameObject counterBuy;
        public GameObject counterUnlimited;
        public Image counterUnlimitedBackground;
        public GameObject counter;
        public Image counterBackground;
        public GameObject counterGlow;

        public GameObject rectangularGlow;

        public Material deactivateMaterial;
        public Material defaultMaterial;

        public GameObject timerObject;
        public TimerCountDownView unlimitedCountdownTimer;

        /// <summary>
        /// Starting with an empty lambda means the event is never null, so OnButtonPressed can
        /// invoke it when nobody has subscribed.
        /// </summary>
        public event Action<BoostType, Vector2> onButtonPressed = (BoostType a, Vector2 b) => {};

        public string freeText{
            set{
                freeLabel.text = value;
            }
        }

        public BoostType boostType;

        int _count;
        /// <summary>
        /// Copied from Data.unlimitedEndTime and only passed on to the countdown timer's Setup.
        /// </summary>
        int _unlimitedEnd;
        bool _isUnlimited;

        ButtonState _buttonState;

        /// <summary>
        /// A snapshot handed to Refresh; nothing is kept from the previous call except what Refresh
        /// overwrites.
        /// </summary>
        public class Data{
            public ButtonState state;
            public int amount;
            public bool isFree;
            public bool isUnlimited;
            public int unlimitedEndTime;
        }
        public enum ButtonState{
            Unlocked,
            Activated,
            Locked,
            Deactivated
        }


        #region Public methods
        public void OnButtonPressed(){
            onButtonPressed(boostType, transform.position);
        }

        public void Refresh(Data data){
            // The state is stored first because UpdateCounter reads _buttonState, not the Data
            // object.
            this._buttonState = data.state;
            // The four states exclude one another, so exactly one state object ends up active.
            unlockedButtonState.SetActive(_buttonState == ButtonState.Unlocked);
            activatedButtonState.SetActive(_buttonState == ButtonState.Activated);
            lockedButtonState.SetActive(_buttonState == ButtonState.Locked);
            deactivatedButtonState.SetActive(_buttonState == ButtonState.Deactivated);
            freeContainer.SetActive(data.isFree);
            this._count = data.amount;
            this._unlimitedEnd = data.unlimitedEndTime;
            this._isUnlimited = data.isUnlimited;
            UpdateCounter(data.isFree);
        }
        #endregion

        #region Private methods
        void UpdateCounter(bool isFree){
            if (_isUnlimited){
                counterUnlimited.SetActive(true);
                counter.SetActive(false);
                counterBuy.SetActive(false);
                timerObject.gameObject.SetActive(true);
                // The formatter passes over the end time and null, so it takes no part in the
                // timer's Setup.
                unlimitedCountdownTimer.Setup(_unlimitedEnd, null, (TimeSpan span)=>{
                    // Hours come from TotalHours, so days fold into the hour part, and the hour
                    // part is dropped when it is zero: 1h5m3s gives "1:05:03", 26h gives
                    // "26:00:00", and 45m3s gives "45:03".
                    return $"{((Math.Floor(span.TotalHours) > 0) ? $"{Math.Floor(span.TotalHours)}:" : String.Empty)}{span.Minutes.ToString("00")}:{span.Seconds.ToString("00")}";
                });
                rectangularGlow.SetActive(false);
                // The unlimited badge is drawn with the deactivated material only in the
                // Deactivated state.
                counterUnlimitedBackground.material = _buttonState != ButtonState.Deactivated ? defaultMaterial : deactivateMaterial;
            }
            else{
                timerObject.gameObject.SetActive(false);
                counterUnlimited.SetActive(false);
                counterText.text = _count.ToString();
                // The count shows only when it is positive, the boost isn't free and the button
                // isn't locked; with 3, not free and Activated, the count and the counter glow
                // both show.
                counter.SetActive(_count > 0 && !isFree && _buttonState != ButtonState.Locked);
                counterBackground.material = _buttonState != ButtonState.Deactivated ? defaultMaterial : deactivateMaterial;
                // The buy badge appears only at zero in the Unlocked state, so a Deactivated or
                // Activated button at zero shows neither the count nor the buy badge.
                counterBuy.SetActive(_count == 0 && _buttonState == ButtonState.Unlocked);
                counterGlow.SetActive(_count > 0 && _buttonState == ButtonState.Activated && !isFree);
                // A free, activated boost gets the rectangular glow instead of the counter glow,
                // because the counter glow needs !isFree.
                rectangularGlow.SetActive(_buttonState == ButtonState.Activated && isFree);
            }
        }
        #endregion
    }
}
