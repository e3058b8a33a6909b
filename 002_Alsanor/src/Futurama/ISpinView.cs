/*
 * Spin wheel view contract. Setup takes view data plus flags for an active event and the diamond
 * wheel, and BeginSpinWheel starts a spin. Events report the button press, spin end, reward
 * application, closing and wheel switching. It also exposes the wheel object, two UI Buttons and
 * an animating flag.
 */
using System;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISpinView : IWireableView, IMediatableView
    {
        event Action onSpinButtonPressed;
        event Action onSpinEnd;
        event Action onApplyReward;
        event Action onClose;
        event Action onSwitchWheel;

        string devilText { set; }
        string titleText { set; }
        string titleAdditionText { set; }
        string buttonText { set; }

        string unlimitedLivesMinutesText { set; }

        /// <summary>
        /// spinPrice is an int, while the other write-only inputs are strings.
        /// </summary>
        int spinPrice { set; }

        string trackingType { get; }

        bool isAnimating { get; }

        /// <summary>
        /// Both buttons are settable, so the caller can assign other Button instances.
        /// </summary>
        Button switchWheelButton { get; set; }
        Button wheelSpinButton { get; set; }

        AdSpinWheel wheelObject { get; }

        void Setup(SpinWindowView.ViewData data, bool eventActive, bool diamondWheelEnabled);

        /// <summary>
        /// The prize index is supplied by the caller as an int.
        /// </summary>
        void BeginSpinWheel(int prize);
        void SetWheelActive(bool active);
        void SetTimerText(string timer);

        /// <summary>
        /// Hide and Show each take an animate flag.
        /// </summary>
        void Hide(bool animate);
        void Show(bool animate);

        void RefreshJackpotBar(JackpotProgressView.JackpotViewData data);
    }
}
