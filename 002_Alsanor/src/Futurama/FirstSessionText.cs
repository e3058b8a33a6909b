/*
 * Play clears the label, shows the object and tweens the label's string from empty to text over
 * 1.5 seconds, so text must be set before Play is called.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class FirstSessionText : MonoBehaviour
    {
        public TextMeshProUGUI label;
        public string text { get; set; }

        public void Play()
        {
            label.text = string.Empty;
            gameObject.SetActive(true);
            DOTween.To(() => label.text, (val) =>  label.text = val, text, 1.5f);
        }
    }
}
