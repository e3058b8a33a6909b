/*
 * Lists the sound clips for a comic, keyed by animation event name, with volume as a 0–100
 * percentage.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    [System.Serializable]
    public class ComicAudioItem
    {
        public AudioClip clip;
        public string eventName = string.Empty;
        public float volume = 100f;
    }

    public class ComicAudioBundleV1 : MonoBehaviour
    {
        public ComicAudioItem[] comicAudioItems;
    }
}
