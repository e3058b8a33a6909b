/*
 * Builds the storybook list in Unity. Init creates a chapter header whenever the world id changes,
 * plus one StoryBookComicEntry per record under content, then scrolls so the start comic is in
 * view. Button handlers forward to private delegates behind the public events; these start as
 * empty delegates, so raising one with no subscriber does nothing. SetSelectedTab swaps between
 * the scrolling story list and the gallery panel, and SetCharacterImage shows one photo frame for
 * the current gallery character.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Solvovio;
using System.Collections.Generic;
using System;
using TMPro;

namespace Alsanor.Solvovio
{
public class StoryBookView : WireableView, IStoryBookView
{
    /// <summary>
    /// Preview sprites indexed by previewScreenshotId, which the mediator sets to the world index.
    /// </summary>
    public Sprite[] comicScreenshots;

    public GameObject storyBookEntryPrefab;
    public GameObject chapterPrefab;
    public GameObject content;
    public GameObject galleryButtonsTabPanel;
    public GameObject galleryPanel;

    public List<PhotoFrame> photoFrames;

    public event Action<int,int> onEntryPressed
    {
        add { _onEntryPressed += value; }
        remove { _onEntryPressed -= value; }
    }

    public event Action onClosePressed
    {
        add { _onClosePressed += value; }
        remove { _onClosePressed -= value; }
    }

    public event Action onStoryTabPressed
    {
        add { _onStoryTabPressed += value; }
        remove { _onStoryTabPressed -= value; }
    }

    public event Action onGalleryTabPressed
    {
        add { _onGalleryTabPressed += value; }
        remove { _onGalleryTabPressed -= value; }
    }

    public event Action<bool> onArrowPressed
    {
        add { _onArrowPressed += value; }
        remove { _onArrowPressed -= value; }
    }

    public event Action onGoTherePressed
    {
        add { _onGoTherePressed += value; }
        remove { _onGoTherePressed -= value; }
    }

    public string titleText { set { title.text = value; } }
    public string epilogueTitleText { set { epilogueTitleLabel.text = value; } }
    public string epilogueCharacterText { set { epilogueCharacterLabel.text = value; } }
    public string epilogueInfoText { set { epilogueInfoLabel.text = value; } }
    public string epilogueCollectionText { set { epilogueCollectionLabel.text = value; } }
    public string epilogueButtonText { set { epilogueButtonLabel.text = value; } }

    public TextMeshProUGUI title, epilogueTitleLabel, epilogueCharacterLabel, epilogueInfoLabel, epilogueCollectionLabel, epilogueButtonLabel;
    public ScrollRect scrollRect;
    public Button galleryButton;
    public Button storyButton;
    public SpriteLibrary characterLibrary;
    public GameObject galleryButtonCover, storyButtonCover;
    public GameObject shadowExtensions;
    public GameObject collectionArea;

    private Action<int, int> _onEntryPressed = delegate (int a, int b) { };
    private Action _onClosePressed = delegate () { };
    private Action _onStoryTabPressed = delegate() {};
    private Action _onGalleryTabPressed = delegate() {};
    private Action<bool> _onArrowPressed = delegate(bool a) {};
    private Action _onGoTherePressed = delegate () { };

    private List<StoryBookComicEntry> _comicEntries = new List<StoryBookComicEntry>();

    public void Init(List<StoryBookComicData> comics, List<string> chapters, int worldStart = 0, int comicStart = 0, bool shouldShowGalleryTab = false, bool shouldShowTabButtons = false)
    {
        // Only the lookup list is cleared; objects already under content are not removed here.
        _comicEntries.Clear();

        int currentWorld = -1;
        // Counts chapter headers and entries alike, so it always equals the child position of the
        // next object added under content.
        int activeCount = 0;

        int selectOnStart = 0;

        foreach(StoryBookComicData comic in comics)
        {
            // A header is added whenever the world id differs from the previous record, so records
            // must be grouped by world or a world gets more than one header.
            if (currentWorld != comic.worldId)
            {
                currentWorld = comic.worldId;

                // A world beyond the chapter list logs an error and falls back to the last chapter
                // text.
                if(currentWorld >= chapters.Count)
                {
                    Debug.LogError("STORYBOOK : Missing chapter for world" + currentWorld);
                }

                GameObject chapter = Instantiate(chapterPrefab);
                chapter.transform.SetParent(content.transform);
                chapter.transform.localScale = Vector3.one;
                chapter.GetComponent<TextMeshProUGUI>().text = chapters[Math.Min(currentWorld, chapters.Count - 1)];

                ++activeCount;
            }

            GameObject newEntryObject = Instantiate(storyBookEntryPrefab);
            newEntryObject.transform.SetParent(content.transform);
            newEntryObject.transform.localScale = Vector3.one;

            StoryBookComicEntry newEntry = newEntryObject.GetComponent<StoryBookComicEntry>();
            newEntry.lockedComicTitleLabel.text = comic.lockedComicTitle;
            newEntry.lockedComicBodyLabel.text = comic.lockedComicBody;
            newEntry.unlockedComicTitleLabel.text = comic.unlockedComicTitle;
            newEntry.unlockedComicBodyLabel.text = comic.unlockedComicBody;
            newEntry.overlayDownloadingText = comic.overlayDownloading;
            newEntry.overlayFailedText = comic.overlayFailed;

            // Screenshots use the same fallback: an out-of-range id is logged and the last sprite
            // is used.
            if(comic.previewScreenshotId >= comicScreenshots.Length)
            {
                Debug.LogError("STORYBOOK : Missing comic screenshot for world " + comic.previewScreenshotId);
            }
            newEntry.previewBackgroundImage.sprite = comicScreenshots[Math.Min(comic.previewScreenshotId, comicScreenshots.Length - 1)];

            newEntry.worldId = comic.worldId;
            newEntry.comicId = comic.comicId;
            // The second argument is comicId, except when comicId equals the number of records
            // minus one; in that case the entry's last previewComicList index is passed.
            newEntry.SetState(comic.state, comic.comicId != (comics.Count - 1) ? comic.comicId : newEntry.previewComicList.Count - 1);
            newEntry.onPressed += OnEntryPressed;

            _comicEntries.Add(newEntry);

            if(worldStart == comic.worldId && comicStart == comic.comicId)
            {
                selectOnStart = activeCount;
            }

            ++activeCount;
        }

        galleryButtonsTabPanel.SetActive(shouldShowTabButtons);
        shadowExtensions.SetActive(!shouldShowTabButtons);
        SetSelectedTab(!shouldShowGalleryTab);

        // Vertical normalized position 1 is the top. With worlds 0 (two comics) and 1 (one comic)
        // there are five children, so starting at world 1 comic 0 (position 4) gives y = 1 - 4/5 =
        // 0.2; childCount counts every child of content.
        scrollRect.normalizedPosition = new Vector2(0, 1 - selectOnStart / ((float) content.transform.childCount));
    }

    public void SetEntryState (int worldId, int comicId, StoryBookComicEntry.StoryBookComicEntryState state)
    {
        // Matches the first entry with both ids and passes -1 as the second SetState argument,
        // unlike Init.
        StoryBookComicEntry entry = _comicEntries.Find(e => e.worldId == worldId && e.comicId == comicId);
	    entry.SetState(state, -1);
    }

    private void OnEntryPressed(int worldId, int comicId)
    {
        _onEntryPressed(worldId, comicId);
    }

    public void OnClosePressed()
    {
        _onClosePressed();
    }

    public void OnStoryTabPressed()
    {
        _onStoryTabPressed();
    }

    public void OnGalleryTabPressed()
    {
        _onGalleryTabPressed();
    }

    public void OnArrowPressed(bool right)
    {
        _onArrowPressed(right);
    }

    public void OnGoTherePressed()
    {
         _onGoTherePressed();
    }

    /// <summary>
    /// The chosen tab's button is disabled and covered; the story tab shows the scroll list and the
    /// gallery tab shows the gallery panel.
    /// </summary>
    public void SetSelectedTab(bool storyTab)
    {
        storyButton.interactable = !storyTab;
        storyButtonCover.SetActive(storyTab);

        galleryButton.interactable = storyTab;
        galleryButtonCover.SetActive(!storyTab);

        galleryPanel.gameObject.SetActive(!storyTab);
        scrollRect.gameObject.SetActive(storyTab);
    }

    public void SetCharacterImage(int index, string characterId)
    {
        // Frames are reused in a cycle: with 3 frames, character index 4 uses frame 1, and only
        // that frame stays active.
        int frameIndex = index % photoFrames.Count;
        for (int i = 0; i < photoFrames.Count; i++)
        {
            if (i == frameIndex)
            {
                // An empty id shows the locked image and leaves the frame's sprite unchanged; a
                // sprite not found in the library is logged.
                if (!string.IsNullOrEmpty(characterId))
                {
                    photoFrames[i].image.sprite = characterLibrary.GetSpriteByName(characterId);
                    photoFrames[i].lockedImage.gameObject.SetActive(false);

                    if (photoFrames[i].image.sprite == null)
                    {
                        Log.Error("No sprite found for character " + characterId + " in character Library.", string.Empty);
                    } 
                }
                else
                {
                    photoFrames[i].lockedImage.gameObject.SetActive(true);
                }
                photoFrames[i].gameObject.SetActive(true);
            }
            else
            {
                photoFrames[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetCollectionAreaVisible(bool visible)
    {
        collectionArea.SetActive(visible);
    }

    /// <summary>
    /// Drops the prefab references when the view is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        storyBookEntryPrefab = null;
        chapterPrefab = null;
    }
}
}
