/*
 * Resolves localized strings by key for the current language, layering three sources: registered
 * LocalizationContext objects searched newest first, then the per-language map read from a JSON
 * TextAsset under Resources/Localization, then an English map shared by all instances. Awake loads
 * the shared English map once and, when the inspector flag is set, picks the system language.
 * SetLanguage swaps the per-language map and sets the thread culture. GetText walks the sources,
 * applies string.Format arguments and turns a literal backslash-n pair into a line break. A key
 * found nowhere comes back as its own text.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Alsanor.Lambda;

namespace Alsanor.Futurama
{
    public class LocalizationService : MonoBehaviour, ILocalizationService
    {
        /// <summary>
        /// Sentinel held by currentLanguage before any language is chosen; passing it to
        /// SetLanguage means use the system language.
        /// </summary>
        public const string NO_LANGUAGE_SET = "__none__";

        public bool initializeWithLanguageOnAwake;

        /// <summary>
        /// English fallback shared by every instance; _instanceCount counts live instances so the
        /// last OnDestroy can release the map and the next Awake reads it again.
        /// </summary>
        private static Dictionary<string, string> _defaultMap;
        private static int _instanceCount;

        private Dictionary<string, string> _map = new Dictionary<string, string>();
        /// <summary>
        /// Parallel lists: the id at each index belongs to the context at the same index in
        /// _localizationContexts, so AddContext and RemoveContext must change both together.
        /// </summary>
        private List<string> _localizationContextIds = new List<string>();
        private List<LocalizationContext> _localizationContexts = new List<LocalizationContext>();

        public string currentLanguage { get; private set; }

        public Dictionary<string, string> map { get { return _map; } }

        private void Awake()
        {
            _instanceCount++;

            currentLanguage = NO_LANGUAGE_SET;

            // read default data

            if (_defaultMap == null)
            {
                // On a successful read ReadDataFromBundle also sets currentLanguage to en, so
                // after this call currentLanguage no longer holds the sentinel.
                _defaultMap = ReadDataFromBundle("en");

                if (_defaultMap == null)
                {
                    Log.Error("LOCALIZATION : FAILED TO READ DEFAULT DATA FOR LANGUAGE en");

                    // An empty fallback keeps lookups working; missing keys then come back as the
                    // key itself.
                    _defaultMap = new Dictionary<string, string>();
                }
            }

            // initialize with language if required.

            if (initializeWithLanguageOnAwake)
            {
                // Runs after the default map is in place, so keys missing from the chosen language
                // can still fall back to English.
                SetLanguage(GetSystemOrDefaultLanguage());
            }
        }

        private void OnDestroy()
        {
            _instanceCount--;

            if (_instanceCount == 0)
            {
                _defaultMap = null;
            }
        }

        public string GetSystemOrDefaultLanguage()
        {
            string language = Alsanor.Tracking.Parameters.Language.SystemLanguageISOCode(Application.systemLanguage);
            // A null or empty code from the tracking helper becomes en.
            language = !string.IsNullOrEmpty(language) ? language : "en";

            return language;
        }

        public void SetLanguage(string languageIsoCode, bool loadData = true)
        {
            // Example: the sentinel becomes the system language, say fr, and any code not listed
            // in SUPPORTED_LANGUAGES then becomes en.
            if (languageIsoCode == NO_LANGUAGE_SET)
            {
                languageIsoCode = GetSystemOrDefaultLanguage();
            }

            // force 'en' if given language is not supported.

            if (!LocalizationConstant.SUPPORTED_LANGUAGES.Contains(languageIsoCode))
            {
                languageIsoCode = "en";
            }

            // load data.

            if (loadData)
            {
                // Reloads only on a language change or while the map is empty, e.g. the first
                // SetLanguage("en") after Awake, when currentLanguage already reads en but _map
                // has no entries.
                if (languageIsoCode != currentLanguage || _map.Count == 0)
                {
                    Log.Info("LOCALIZATION : SETTING LANGUAGE TO " + languageIsoCode);

                    // The new dictionary is filled completely before it is assigned, so a reader
                    // sees either the old map or the new one, not a half-built one.
                    Dictionary<string, string> map = ReadDataFromBundle(languageIsoCode);

                    lock (_map)
                    {
                        _map = map;
                    }

                    if (LocalizationConstant.cultureNameForLanguage.ContainsKey(languageIsoCode))
                    {
                        // CurrentCulture applies to this thread only and governs number and date
                        // formatting, including the string.Format call in GetTextValue on this
                        // thread.
                        Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(LocalizationConstant.cultureNameForLanguage[languageIsoCode]);
                    }
                    else
                    {
                        Log.WarningFormat("UNABLE TO SET CULTURE FOR {0}. THE KEY IS MISSING IN THE LOOK-UP DICTIONARTY.", languageIsoCode);
                    }
                }
            }
        }

        public string GetText(string key, params object[] values)
        {
            return GetTextValue(key, values);
        }

        /// <summary>
        /// True when the current-language map or any registered context has the key; the English
        /// fallback map is not checked, so a key present only in English gives false.
        /// </summary>
        public bool HasKey(string key)
        {
            bool hasKey = false;

            lock (_map)
            {
                hasKey = _map.ContainsKey(key);
            }

            if (!hasKey)
            {
                foreach (var context in _localizationContexts)
                {
                    if (context.HasKey(currentLanguage, key))
                    {
                        hasKey = true;
                        break;
                    }
                }
            }

            return hasKey;
        }

        /// <summary>
        /// Re-adding an existing id replaces its context in place and keeps its search position; a
        /// new id is appended and so is searched first.
        /// </summary>
        public void AddContext(string contextId, LocalizationContext context)
        {
            if (_localizationContextIds.Contains(contextId))
            {
                var index = _localizationContextIds.IndexOf(contextId);
                _localizationContexts[index] = context;
            }
            else
            {
                _localizationContexts.Add(context);
                _localizationContextIds.Add(contextId);
            }
        }

        /// <summary>
        /// An unknown id is ignored.
        /// </summary>
        public void RemoveContext(string contextId)
        {
            if (_localizationContextIds.Contains(contextId))
            {
                var index = _localizationContextIds.IndexOf(contextId);
                _localizationContexts.RemoveAt(index);
                _localizationContextIds.RemoveAt(index);
            }
        }

        private string GetTextValue(string key, object[] values)
        {
            // A context that knows the key takes precedence over the loaded maps.
            string textValue = GetTextFromContext(key);

            if (textValue == null)
            {
                textValue = GetCurrentOrDefaultText(key);
            }

            if (values != null && values.Length > 0)
            {
                // Formatting runs before the line-break replacement; e.g. text Hi {0} followed by
                // a literal backslash-n and bye, with the value Ann, becomes Hi Ann and bye on two
                // lines.
                textValue = string.Format(textValue, values);
            }

            textValue = textValue.Replace("\\n", "\n");

            return textValue;
        }

        private string GetTextFromContext(string key)
        {
            string result = null;

            // Walks from the last added context backward, so the newest context holding the key
            // overrides older ones; null means no context had it.
            for (int i = _localizationContexts.Count - 1; i > -1; --i)
            {
                var context = _localizationContexts[i];
                result = context.GetText(currentLanguage, key);

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        private string GetCurrentOrDefaultText(string key)
        {
            string text;

            lock (_map)
            {
                // Lookup order is current map, then English map, then the key itself, so a key
                // missing from both maps is shown as the raw key.
                text = !_map.ContainsKey(key) ? !_defaultMap.ContainsKey(key) ? key : _defaultMap[key] : _map[key];
            }

            return text;
        }

        /// <summary>
        /// Returns an empty dictionary when neither the requested nor the English asset exists or
        /// parsing throws; when the requested asset is missing the English asset is read instead,
        /// while currentLanguage is still set to lang.
        /// </summary>
        private Dictionary<string, string> ReadDataFromBundle(string lang)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            // first, try to load text file with given language name.

            string assetPath = "Localization/" + lang;

            Log.Info("LOCALIZATION : TRY TO READ DATA FROM " + assetPath);

            // Resources.Load takes a path relative to a Resources folder without the file
            // extension, e.g. Localization/de.
            TextAsset textAsset = Resources.Load(assetPath) as TextAsset;

            // if not found, fallback on default 'en'

            if (textAsset == null)
            {
                Log.Info("LOCALIZATION : USING DEFAULT LANGUAGE en");

                assetPath = "Localization/en";
                textAsset = Resources.Load(assetPath) as TextAsset;

            }

            // read data.

            if (textAsset != null)
            {
                try
                {
                    var json = JSON.Deserialize<Dictionary<string, string>>(textAsset.text);

                    if (map != null)
                    {
                        map = json;

                        // Side effect of every successful read, including the one in Awake: lang
                        // is recorded as currentLanguage.
                        currentLanguage = lang;

                        Log.Info("LOCALIZATION : SUCCESS");
                    }
                }
                catch (Exception e)
                {
                    Log.Error("LOCALIZATION : FAILED TO READ DATA (PARSING FAILED)", e.Message);
                }
            }
            else
            {
                Log.Info("LOCALIZATION : FAILED TO READ DATA (DATA NOT FOUND)");
            }

            return map;
        }
    }
}
