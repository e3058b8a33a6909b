/*
 * Pause banner that plays an IN animation whenever it is enabled. On resume, quit or replay it
 * plays the close sound and then an OUT animation handed that button's event. The sound and music
 * toggles update their off icons and report the new state through onSound.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class PauseView : BannerView, IPauseView
    {
        public TextMeshProUGUI pausedLabel;
        public Toggle soundToggle;
        public Toggle musicToggle;
        public Image soundOff;
        public Image musicOff;
        
        /// <summary>
        /// Each event starts with an empty handler, so invoking it never throws even when nothing
        /// has subscribed.
        /// </summary>
        public event Action onResume = () => { };
        public event Action onQuit = () => { };
        public event Action onReplay = () => { };
        public event Action<string, bool> onSound = (name, value)  => { };
        public event Action playButtonSound = () => { };
        public event Action playCloseSound = () => { };
        public string pausedTitleText
        {
            set
            {
                pausedLabel.text = value;
            }
        }

        private void OnEnable()
        {
            TriggerAnimation("IN");
        }

        public void OnResume()
        {
            playCloseSound();
            // The handlers are copied into a local at click time, so the delegate given to the OUT
            // animation is fixed then. Quit and replay repeat the same pattern.
            var eventSignal = onResume;
            TriggerAnimation("OUT", 0f, eventSignal);
        }

        public void OnQuit()
        {
            playCloseSound();
            var eventSignal = onQuit;
            TriggerAnimation("OUT", 0f, eventSignal);
        }

        public void OnReplay()
        {
            playCloseSound();
            var eventSignal = onReplay;
            TriggerAnimation("OUT", 0f, eventSignal);
        }

        public void InitSound(bool musicIsOn, bool soundIsOn)
        {
            soundToggle.isOn = soundIsOn;
            musicToggle.isOn = musicIsOn;
            musicOff.gameObject.SetActive(!musicIsOn);
            soundOff.gameObject.SetActive(!soundIsOn);
        }
        
        /// <summary>
        /// The toggle's own isOn is read rather than the argument, and the button sound plays after
        /// the state is reported.
        /// </summary>
        public void OnMusicToggle(bool isOn)
        {
            if (onSound != null)
            {
                musicOff.gameObject.SetActive(!musicToggle.isOn);
                onSound("music", musicToggle.isOn);
            }

            playButtonSound();
        }

        public void OnSoundToggle(bool isOn)
        {
            if (onSound != null)
            {
                soundOff.gameObject.SetActive(!soundToggle.isOn);
                onSound("sound", soundToggle.isOn);
            }

            playButtonSound();
        }
    }
}
