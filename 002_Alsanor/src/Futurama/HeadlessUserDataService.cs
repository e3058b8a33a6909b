/*
 * User data service with no storage. Network sync and disk writes are ignored, and LoadFromDisk
 * returns null. Data and state are plain properties.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class HeadlessUserDataService : IUserDataService
    {
        public void SynchronizeWithNetwork(JSONNode data, string etag = null)
        {
        }

        public string eTag { get { throw new System.NotImplementedException(); } }

        /// <summary>
        /// One lock object, created with the instance and never replaced.
        /// </summary>
        public object dataLock { get; } = new object();

        public JSONNode LoadFromDisk()
        {
            return null;
        }

        public void WriteToDisk(JSONNode data)
        {
        }

        public JSONNode data { get; set; }

        public ServiceState state { get; set; }
    }
}
