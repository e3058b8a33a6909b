/*
 * Holds one modal entry parsed from a JSON node: an id, a zero-based level index, when to show it
 * and an ordered list of character and expression steps. Update overwrites every property. Calling
 * it again on an existing instance therefore replaces all earlier state, including the steps list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Alsanor.Foundation.Json;
using Alsanor.Modules.Logging;
using Alsanor.Modules.Logging.Extensions;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    [Serializable]
    public class Modal : IUpdateable
    {
        private const string MODAL_ID = "id";
        private const string LEVEL_INDEX_KEY = "l";
        private const string STEPS_KEY = "s";
        private const string CHARACTER_KEY = "c";
        private const string EXPRESSION_KEY = "e";
        private const string DISPLAY_TIME_KEY = "t";
        /// <summary>
        /// Filled by parsing the string under key "t" with EnumUtils.ParseEnum, which matches it
        /// against these member names.
        /// </summary>
        public enum DisplayTime
        {
            LevelStart,
            LevelWon
        }


        public DisplayTime displayTime { get; set; }
        public int id { get; set; }
        public int levelIndex { get; set; }
        public IList<Step> steps { get; set; }

        public Modal()
        {
        }

        public Modal(JSONNode data)
        {
            Update(data);
        }

        public void Update(JSONNode data)
        {
            id = data.GetInt(MODAL_ID);
            // Config stores levels one-based: for example, "l": 3 becomes levelIndex 2, the value
            // World.GetModal compares against.
            levelIndex = data.GetInt(LEVEL_INDEX_KEY) - 1;
            displayTime = EnumUtils.ParseEnum<DisplayTime>(data.GetString(DISPLAY_TIME_KEY));
            var jsonSteps = data.GetCollection(STEPS_KEY);
            // A new list is assigned rather than the old one cleared, so references held to the
            // previous steps list keep their old contents.
            steps = new List<Step>();
            foreach (var step in jsonSteps)
            {
                steps.Add(
                    new Step()
                    {
                        character = step.GetString(CHARACTER_KEY),
                        expression = step.GetString(EXPRESSION_KEY)
                    }
                );
            }
        }

        public class Step
        {
            public Step()
            {
            }

            public string character { get; set; }
            public string expression { get; set; }
        }
    }
}
