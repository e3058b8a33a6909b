/*
 * Writes the key it receives into a label and passes its OnNext and OnPrevious calls on as events.
 * Both events start as empty delegates, so they can be raised with no subscriber attached.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BarkSelectorView : WireableView, IBarkSelectorView
    {
        public TextMeshProUGUI keyLabel;
        public event Action onNext = delegate { };
        public event Action onPrevious = delegate { };


        public void Refresh(string key)
        {
            keyLabel.text = key;
        }

        public void OnNext()
        {
            onNext();
        }

        public void OnPrevious()
        {
            onPrevious();
        }
    }
}
