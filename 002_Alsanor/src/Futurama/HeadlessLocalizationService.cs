/*
 * Localization service with no text. The language is always "en" and every key counts as present.
 * GetText returns an empty string for any key or values, and context and language changes are
 * ignored.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class HeadlessLocalizationService : ILocalizationService
    {
        public void AddContext(string contextId, LocalizationContext context)
        {
        }

        public void RemoveContext(string contextID)
        {
        }

        public string currentLanguage { get { return "en"; } }

        public void SetLanguage(string languageIsoCode, bool loadData)
        {
        }

        public string GetText(string key, params object[] values)
        {
            return string.Empty;
        }

        public bool HasKey(string key)
        {
            return true;
        }

        /// <summary>
        /// Null, so callers must not enumerate it.
        /// </summary>
        public Dictionary<string, string> map { get { return null; } }
    }
}
