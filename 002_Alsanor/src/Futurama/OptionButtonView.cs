/*
 * Drives a two-state switch: Refresh loads the state and labels without notifying anyone, while
 * SwitchtToggle flips the state, moves the knob and then reports the new state to the onToggle
 * handlers.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

namespace Alsanor.Futurama
{
    public class OptionButtonView : MonoBehaviour
    {
        public TextMeshProUGUI optionLabel;
        public TextMeshProUGUI leftLabel;
        public TextMeshProUGUI rightLabel;
        public Image toggle;
        public Image onBackground;

        public int toggleX = 57;
        private bool _isOn = false;
        public event Action<bool> onToggle = (bool isOn) => { return; };

        public void Refresh(bool state, string option, string left, string right, Action<bool> toggle)
        {
            _isOn = state;
            optionLabel.text = option;
            leftLabel.text = left;
            rightLabel.text = right;
            // The parameter hides the Image field here; each call with a non-null handler adds
            // another subscription, so passing the same handler twice makes it run twice.
            if (toggle != null)
                onToggle += toggle;
            SetToggle();
        }

        public void SwitchtToggle()
        {
            _isOn = !_isOn;
            SetToggle();
            onToggle(_isOn);
        }

        private void SetToggle()
        {
            // With toggleX at 57 the knob sits at x 57 when on and at x -57 when off; only x
            // changes.
            var x = _isOn ? toggleX : -toggleX;
            var pos = toggle.transform.localPosition;
            pos.x = x;
            toggle.transform.localPosition = pos;
            onBackground.gameObject.SetActive(_isOn);
        }
    }
}
