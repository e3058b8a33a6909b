/*
 * Looks up localized strings in a table keyed first by language and then by key. GetText returns
 * null when either is missing, and data must be set before any lookup.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama {
    public class LocalizationContext
    {
        public Dictionary<string, Dictionary<string, string>> data { get; set; }

        public string GetText(string lang, string key)
        {
            string ret = null;
         
            if(HasKey(lang, key))
            {
                ret = data[lang][key];
            }
            return ret;
        }

        public bool HasKey(string lang, string key)
        {
            return data.ContainsKey(lang) && data[lang].ContainsKey(key);
        }
    }
}
