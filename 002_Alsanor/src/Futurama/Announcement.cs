/*
 * Holds one announcement read from a JSON node. Update copies three on/off flags, an id, a link
 * and three string-to-string tables out of the node, replacing whatever an earlier call left. The
 * flags default to false, and the id and link default to null, when the node lacks them.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class Announcement : IAnnouncement, IUpdateable
    {
        private const string ENABLED_KEY = "enabled";
        private const string SHOW_ONLY_ONCE_KEY = "showOnlyOnce";
        private const string IS_BLOCKING_KEY = "isBlocking";
        private const string ID_KEY = "id";
        private const string LINK_KEY = "link";
        private const string HEADLINE_KEY = "headline";
        private const string DESCRIPTION_KEY = "description";
        private const string BUTTON_KEY = "button";

        public bool enabled { get; private set; }       
        public bool showOnlyOnce { get; private set; }
        public bool isBlocking { get; private set; }
        public string id { get; private set; }
        public string link { get; private set; }
        public Dictionary<string, string> headline { get; private set; }
        public Dictionary<string, string> description { get; private set; }
        public Dictionary<string, string> button { get; private set; }

        /// <summary>
        /// Each call builds fresh dictionaries, so a table taken from an earlier Update keeps its
        /// old contents instead of showing the new ones.
        /// </summary>
        public void Update(JSONNode data)
        {
            enabled = data.GetBoolean(ENABLED_KEY, false);
            showOnlyOnce = data.GetBoolean(SHOW_ONLY_ONCE_KEY, false);
            isBlocking = data.GetBoolean(IS_BLOCKING_KEY, false);
            id = data.GetString(ID_KEY, null);
            link = data.GetString(LINK_KEY, null);
            headline = ParseDict(HEADLINE_KEY, data);
            description = ParseDict(DESCRIPTION_KEY, data);
            button = ParseDict(BUTTON_KEY, data);
        }

        /// <summary>
        /// Turns the JSON object under key into a plain dictionary, reading every value with
        /// AsString. An object with no entries yields an empty dictionary, never null.
        /// </summary>
        private Dictionary<string, string> ParseDict(string key, JSONNode data)
        {
            Dictionary<string, string> converted = new Dictionary<string, string>();
            JSONObject dict = data.GetDictionary(key);

            foreach (KeyValuePair<string, JSONNode> keyValuePair in dict)
            {
                converted.Add(keyValuePair.Key, keyValuePair.Value.AsString());
            }

            return converted;
        }
    }
}
