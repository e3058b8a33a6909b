/*
 * Reads the config version number from the general config JSON on each Update.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Solvovio
{
    public class General : IGeneral, IUpdateable
    {
        public General()
        {
        }

        public int configVersion { get; private set; }

        public void Update(JSONNode data)
        {
            configVersion = data.GetInt("configVersion");
        }
    }
}
