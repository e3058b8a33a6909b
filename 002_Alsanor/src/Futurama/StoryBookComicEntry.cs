/*
 * Sets a story book comic entry's visuals from a state value and reports presses with its world
 * and comic ids. SetState toggles the locked, unlocked, preview and overlay objects. For Play or
 * ContentMissing it also shows one preview comic, labels it, and applies the locked material when
 * content is missing. Set worldId, comicId and the overlay texts before calling SetState.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class StoryBookComicEntry : MonoBehaviour
    {
        public enum StoryBookComicEntryState
        {
            Locked,
            ContentMissing,
            Play,
            Downloading,
            Failed
        };
        public GameObject lockedEntry;
        public GameObject unlockedEntry;

        public GameObject previewLocked;
        public GameObject previewPlay;

        public GameObject overlay;

        public TextMeshProUGUI lockedComicTitleLabel;
        public TextMeshProUGUI lockedComicBodyLabel;

        public TextMeshProUGUI unlockedComicTitleLabel;
        public TextMeshProUGUI unlockedComicBodyLabel;

        public TextMeshProUGUI overlayLabel;

        public Image previewBackgroundImage;

        public List<GameObject> previewComicList;
        public Material lockedMaterial;

        public event Action<int, int> onPressed
        {
            add
            {
                m_onPressed += value;
            }
            remove
            {
                m_onPressed -= value;
            }
        }
        /// <summary>
        /// Starts as an empty handler so invoking it with no subscribers does not throw.
        /// </summary>
        Action<int, int> m_onPressed = (a, b) => { };

        public String overlayDownloadingText { get; set; }
        public String overlayFailedText { get; set; }
        public int worldId { get; set; }
        public int comicId { get; set; }
        public void SetState(StoryBookComicEntryState state, int previewIndex = -1)
        {
            // ContentMissing shows the locked body text together with the play preview, drawn with
            // the locked material.
            lockedEntry.SetActive(state == StoryBookComicEntryState.Locked || state == StoryBookComicEntryState.ContentMissing);
            unlockedEntry.SetActive(state == StoryBookComicEntryState.Play);

            previewLocked.SetActive(state == StoryBookComicEntryState.Locked);
            previewPlay.SetActive(state == StoryBookComicEntryState.Play || state == StoryBookComicEntryState.ContentMissing);

            // All previews are hidden first, so only the one chosen below stays active.
            previewComicList.ForEach(o => o.SetActive(false));

            overlay.SetActive(state == StoryBookComicEntryState.Downloading || state == StoryBookComicEntryState.Failed);
            // Set in every state: any state other than Downloading gets the failed text, even
            // while the overlay is hidden.
            overlayLabel.text = state == StoryBookComicEntryState.Downloading ? overlayDownloadingText : overlayFailedText;

            if(state == StoryBookComicEntryState.Play || state == StoryBookComicEntryState.ContentMissing)
            {
                var material = state == StoryBookComicEntryState.ContentMissing ? lockedMaterial : null;
                // World then one-based comic number, e.g. worldId 2 and comicId 0 give "2-1".
                var text = string.Format("{0}-{1}", worldId, comicId + 1);

                // Out-of-range indexes are clamped, so the default -1 picks the first preview and
                // a too-large index picks the last.
                var preview = previewComicList[Mathf.Clamp(previewIndex, 0, previewComicList.Count - 1)];
                preview.SetActive(true);
                previewBackgroundImage.material = material;
                // In Play the material is null, so these images use their default material.
                new List<Image>(preview.GetComponentsInChildren<Image>()).ForEach(i => i.material = material);

                var label = preview.GetComponentInChildren<TextMeshProUGUI>();
                
                label.text = text;
                label.color = state == StoryBookComicEntryState.ContentMissing ? Color.gray : label.color;
            }
        }

        public void OnPressed()
        {
            m_onPressed(this.worldId,this.comicId);
        }
    }
}
