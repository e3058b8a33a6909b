/*
 * Settings screen contract. Static labels, the language list and the current language are
 * write-only inputs. Help, achievements and language choice come back as events. Each toggle
 * option is refreshed with its current state, labels and a handler.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISettingsView : IMediatableView
    {
        event Action onHelp;
        event Action<string> onLanguageSelected;
        event Action onShowAchievements;

        string titleText { set; }
        string subTitleText { set; }
        string selectLanguageText { set; }
        /// <summary>
        /// supportedLanguages and currentLanguage are both write-only; the user's choice comes back
        /// through onLanguageSelected as a string from that list.
        /// </summary>
        List<string> supportedLanguages { set; }
        string currentLanguage { set; }
        string helpLabelText { set; }
        string achievementsText { set; }

        /// <summary>
        /// Each Refresh...Option call takes the current bool, an option label, left and right
        /// labels, and an Action&lt;bool&gt; handler supplied by the caller, which receives a bool
        /// from the view. Sound names its state hasSound, but its shape matches the other options.
        /// </summary>
        void RefreshSoundOption(bool hasSound, string soundOption, string leftOption, string rightOption, Action<bool> handler);
        void RefreshMusicOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);

        /// <summary>
        /// The remaining toggles share this same signature, so adding an option follows the same
        /// pattern.
        /// </summary>
        void RefreshDownloadOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
        void RefreshLowPowerOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
        void RefreshFullLivesOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
        void RefreshRemindersOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
        void RefreshNewLevelsOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
        void RefreshTwitcherOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);
        void RefreshEnableStoryOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler);

        /// <summary>
        /// The user id and app version are pushed as plain strings.
        /// </summary>
        void RefreshUserID(string user_id);
        void RefreshAppVersion(string version);
    }
}
