/*
 * Carries the data for one inbox row: a type string, description text, button label and the list
 * of requests grouped under it, each with an id, name, picture id and hard-mode value.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class GroupedRequestsViewData
    {
        public const int AMOUNT_REQUESTS_IN_GROUP = 5;

        public string type { get; set; }
        public string description { get; set; }
        public string buttonLabel { get; set; }
        public List<Request> requests { get; set; }

        /// <summary>
        /// Starts with an empty request list, so readers can loop over it without a null check.
        /// </summary>
        public GroupedRequestsViewData()
        {
            requests = new List<Request>();
        }

        public class Request
        {
            public string id { get; set; }
            public string name { get; set; }
            public string userPictureId { get; set; }
            public int hardMode { get; set; }
        }
    }
}
