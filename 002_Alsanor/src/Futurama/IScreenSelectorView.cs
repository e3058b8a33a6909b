/*
 * Selector view contract: string ids flow in through the Update list methods and back out through
 * onScreenSelected and onLanguageSelected. Levels flow in as a Progress-to-string map and return
 * as a Progress.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IScreenSelectorView : IWireableView, IMediatableView
    {
        event Action<string> onScreenSelected;
        event Action<string> onLanguageSelected;

        event Action onShowLevelSelection;
        /// <summary>
        /// Reports the Progress key whose button was chosen from the map given to
        /// ShowLevelButtonList.
        /// </summary>
        event Action<Progress> onLevelSelected;
        void UpdateScreenList(List<string> screenIds);
        void UpdateLanguageList(List<string> languageList);
        void ShowLevelButtonList(Dictionary<Progress, string> levelButtonData);
        void ShowLanguageSelection(bool show);
    }
}
