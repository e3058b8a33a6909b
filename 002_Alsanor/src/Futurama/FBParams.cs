/*
 * Holds the JSON key names for Facebook request payloads and wraps one request whose data field
 * arrives as a JSON string. Assigning content parses that string in place, and the getters read
 * nested values with defaults instead of throwing on missing keys.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Alsanor.Futurama
{
	public class FBParams {
        public const string TYPE = "type";
        public const string DATA = "data";
        public const string ID = "id";   
        public const string FROM = "from";
        public const string NAME = "name";
        public const string FRIENDS = "friends";
        public const string FIRST_NAME = "first_name";
        public const string INSTALLED = "installed";
        public const string BOOST_TYPE = "boost_type";
        public const string LEVEL = "level";
        public const string PICTURE = "picture";
        public const string URL = "url";
    }

	public class FBRequest {
        /// <summary>
        /// A single instance is shared by every request, so anything written into a returned
        /// default would appear in every later lookup.
        /// </summary>
        private static readonly IDictionary<string, object> emptyDict = new Dictionary<string, object>();

        private IDictionary<string, object> _content;

        public FBRequest(string id) {
            this.id = id;
        }

        public string id { get; private set; }

        // Note: The type has to be changed as Facebook.MiniJSON.Json.Deserialize returns a IDictionary<string, object>
        public IDictionary<string, object> content {
            get {
                return _content;
            }
            set 
            {
                // The value must be a non-null writable dictionary. Its data entry is replaced by
                // the parsed JSON object, so the caller's dictionary changes too.
                _content = value;
                string dataString = GetString(_content, FBParams.DATA);
                _content[FBParams.DATA] = Facebook.MiniJSON.Json.Deserialize(dataString);
            }

        }

        public string type {
            get {
                // Reads from the parsed data object, not from content itself.
                return GetString(data, FBParams.TYPE);
            }
        }

        public string senderName {
            get {
                IDictionary<string, object> user = GetDict(content, FBParams.FROM);
                return GetString(user, FBParams.FIRST_NAME);
            }
        }

        public string senderId {
            get {
                IDictionary<string, object> user = GetDict(content, FBParams.FROM);
                return GetString(user, FBParams.ID);
            }
        }
            
        public IDictionary<string, object> data { 
            get {
                return GetDict(content, FBParams.DATA);
            }
        }

        private static IDictionary<string, object> GetDict(IDictionary<string, object> dict, string key)
        {
            return GetData(dict, key, emptyDict);
        }

        private static string GetString(IDictionary<string, object> dict, string key) {
            return GetData(dict, key, string.Empty);
        }

        /// <summary>
        /// TryGetValue sets data to null on a miss, which is why the default is assigned again. A
        /// stored value of another type makes the cast throw InvalidCastException, for example a
        /// JSON array read through GetDict.
        /// </summary>
        private static T GetData<T>(IDictionary<string, object> dict, string key, T defValue) {
            object data = defValue;
            if (dict == null || !dict.TryGetValue(key, out data)) {
                data = defValue;
            }

            return (T) data;
        }
    }
}
