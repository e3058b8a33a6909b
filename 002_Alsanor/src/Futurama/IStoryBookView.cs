/*
 * Story book view contract. Init fills comics and chapters, SetEntryState marks single entries,
 * and tab, arrow, close, entry and go-there presses come back as events. Epilogue texts, a
 * character image and the collection area are also set from outside.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IStoryBookView : IWireableView, IMediatableView
    {
        /// <summary>
        /// Carries two ints, the same shape as the worldId and comicId pair that SetEntryState
        /// takes.
        /// </summary>
        event Action<int,int> onEntryPressed;
        event Action onClosePressed;
        event Action onStoryTabPressed;
        event Action onGalleryTabPressed;
        /// <summary>
        /// The direction is passed as a bool.
        /// </summary>
        event Action<bool> onArrowPressed;
        event Action onGoTherePressed;

        string titleText { set; }
        string epilogueTitleText { set; }
        string epilogueCharacterText { set; }
        string epilogueInfoText { set; }
        string epilogueCollectionText { set; }
        string epilogueButtonText { set; }

        void SetEntryState(int worldId, int comicId, StoryBookComicEntry.StoryBookComicEntryState state);
        /// <summary>
        /// worldStart and comicStart default to 0, and both tab flags default to false.
        /// </summary>
        void Init(List<StoryBookComicData> comics, List<string> chapters, int worldStart = 0, int comicStart = 0, bool shouldShowGalleryTab = false, bool shouldShowTabButtons = false);
        void SetSelectedTab(bool storyTab);
        void SetCharacterImage(int index, string characterId);
        void SetCollectionAreaVisible(bool visible);
    }
}
