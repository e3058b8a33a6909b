/*
 * Reads one event record from JSON: its type, UTC start and end, minimum world level, typed
 * options, id and active flag. Update can run again on the same instance and reuses the Progress
 * object made in the constructor.
 */
using System;
using System.Globalization;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class EventData : IUpdateable
    {
        public const string KEY_TYPE = "type";
        public const string KEY_START = "start";
        public const string KEY_END = "end";
        public const string KEY_MIN_WORLD_LEVEL = "minWorldLevel";
        public const string KEY_OPTIONS = "options";
        public const string KEY_ID = "id";
        public const string KEY_ACTIVE = "active";

        public const string DATE_TIME_FORMAT_STRING = "yyyy/M/d H:mK";

        public EventData()
        {
            // Created up front because Update fills this object in place rather than replacing it.
            minWorldLevel = new Progress();
        }

        public EventData(JSONNode data)
            : this()
        {
            Update(data);
        }
        
        public EventTypeId eventType { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public Progress minWorldLevel { get; set; }
        public EventOptions options { get; set; }
        public int id { get; set; }
        public bool active { get; set; }
        
        public void Update(JSONNode data)
        {
            // Must run before options are parsed, since EventOptions.Parse picks the options
            // subclass from eventType.
            eventType = EnumUtils.ParseEnum<EventTypeId>(data.GetString(KEY_TYPE));
            start = ParseDateTime(data.GetString(KEY_START));
            end = ParseDateTime(data.GetString(KEY_END));
            minWorldLevel.Update(data.GetNode(KEY_MIN_WORLD_LEVEL));
            options = EventOptions.Parse(eventType, data.GetNode(KEY_OPTIONS));
            id = data.GetInt(KEY_ID);
            active = data.GetBoolean(KEY_ACTIVE);
        }

        DateTime ParseDateTime(string dateTimeString)
        {
            // The appended "Z" lets the K specifier read the time as UTC, and ToUniversalTime
            // returns it in UTC. A string that does not match the format throws FormatException.
            return DateTime.ParseExact(dateTimeString + "Z", DATE_TIME_FORMAT_STRING, CultureInfo.InvariantCulture).ToUniversalTime();
        }
    }
}
