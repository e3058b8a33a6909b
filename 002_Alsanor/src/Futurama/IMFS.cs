/*
 * Describes a resettable setup holding a type string, a parameter map, Facebook users to ignore
 * and whether users already playing are included.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Alsanor.Lambda.Network;

namespace Alsanor.Futurama {

    public interface IMFS {
        string type       { get; set; }
        Dictionary<string, object> parameters { get; set; }
        List<FacebookUser>       ignoreUsers  { get; set; }
        bool           includeUsersPlayingGame { get; set; }

        void Reset();
    }
}
