/*
 * Holds one screen's settings as read from JSON: prefab id, recreate and lazy-creation flags, and
 * the root type hosting it.
 */
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class UIScreen
    {
        public UIScreen()
        {
            type = UIScreenTypeId.UGUI;
            lazyInstantiate = true;
        }

        public string prefabId
        {
            get;
            set;
        }
        public bool recreate
        {
            get;
            set;
        }
        public bool lazyInstantiate
        {
            get;
            set;
        }

        public UIScreenTypeId type
        {
            get;
            set;
        }

        /// <summary>
        /// Missing keys give a null prefab id, recreate off and lazy on. A type that fails to parse
        /// is logged and leaves type unchanged, UGUI for a new screen.
        /// </summary>
        public void Update(JSONNode data)
        {
            prefabId = data.GetString("prefabId", null);
            recreate = data.GetBoolean("recreate", false);
            lazyInstantiate = data.GetBoolean("lazyInstantiate", true);
            try
            {
                type = EnumUtils.ParseEnum<UIScreenTypeId>(data.GetString("type", UIScreenTypeId.UGUI.ToString()));
            }
            catch
            {
                Log.Warning("UISCREEN : FAILED TO PARSE TYPE FOR " + prefabId, string.Empty);
            }
        }

    }
}
