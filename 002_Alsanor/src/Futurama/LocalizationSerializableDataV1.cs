/*
 * Stores localized text as parallel lists that can be edited in the inspector, and converts them
 * into a LocalizationContext that maps language to key to text. content[i].list[k] holds the text
 * of keys[k] in languages[i].
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Lambda;

namespace Alsanor.Futurama
{
    [System.Serializable]
    public class SerializableList<T>
    {
        public List<T> list;
    }

    [System.Serializable]
    public class SerializableListStrings : SerializableList<string>
    {
    }

    [System.Serializable]
    public class LocalizationSerializableDataV1 : ScriptableObject
    {
        public List<string> languages;
        public List<string> keys;
        public List<SerializableListStrings> content;

        /// <summary>
        /// Replaces any existing data with one empty text list per language, kept in the same order
        /// as languages.
        /// </summary>
        public void Init(List<string> initialLanguages)
        {
            languages = new List<string>();
            keys = new List<string>();
            content = new List<SerializableListStrings>();

            foreach (string language in initialLanguages)
            {
                languages.Add(language);
                SerializableListStrings list = new SerializableListStrings();
                list.list = new List<string>();
                content.Add(list);
            }
        }

        public LocalizationContext GetAsLocalizationContext()
        {
            LocalizationContext loadedContext = new LocalizationContext();
            loadedContext.data = new Dictionary<string, Dictionary<string, string>>();

            // For languages ["en","de"] and keys ["title"], content[1].list[0] becomes
            // data["de"]["title"]. Each content list needs at least as many entries as keys, and a
            // repeated key or language keeps its last value.
            for (int language = 0, numLanguages = languages.Count; language < numLanguages; ++language)
            {
                string languageKey = languages[language];
                Dictionary<string, string> content = new Dictionary<string, string>();

                for (int key = 0, numKeys = keys.Count; key < numKeys; ++key)
                {
                    string contentKey = keys[key];
                    content[contentKey] = this.content[language].list[key];
                }

                loadedContext.data[languageKey] = content;
            }

            return loadedContext;
        }
    }
}
