/*
 * Defines command records that round-trip through JSON: the base class reads and writes the
 * timestamps, success flag, name and id, and each concrete class reports its own command type. The
 * float variant adds one numeric argument taken from the first element of the args array and
 * rejects nodes without one. Missing base fields fall back to zero, false or null.
 */
using Alsanor.Foundation.Json;
using System;
using Alsanor.Foundation.Json.Mutable;

namespace Alsanor.Futurama
{
    public abstract class SbsCommandData
    {
        public const string CREATED_AT_KEY = "created_at";
        public const string COMPLETED_AT_KEY = "completed_at";
        public const string SUCCESS_KEY = "success";
        public const string NAME_KEY = "name";
        public const string ID_KEY = "id";
        public const string ARGUMENTS_KEY = "args";
        
        public bool success { get; set; }
        /// <summary>
        /// Zero means not completed; callers set it directly when a command is processed.
        /// </summary>
        public int completed_at { get; set; }

        public int created_at { get; private set; }

        public string name { get; private set; }

        public string id { get; private set; }

        public abstract SbsCommandDataType type { get; }

        /// <summary>
        /// Overrides extend this and call it first, as SbsCommandFloatData does, so the shared
        /// fields are always filled.
        /// </summary>
        public virtual void Update(JSONNode node)
        {
            created_at = node.GetInt(CREATED_AT_KEY, 0);
            completed_at = node.GetInt(COMPLETED_AT_KEY, 0);
            success = node.GetBoolean(SUCCESS_KEY, false);
            name = node.GetString(NAME_KEY, null);
            id = node.GetString(ID_KEY, null);
        }

        /// <summary>
        /// Writes the same keys Update reads, so passing the result to Update restores these
        /// fields.
        /// </summary>
        public virtual JSONNode Serialize()
        {
            JSONNode node = JSON.Factory.CreateObjectAsNode();
            node.Add(CREATED_AT_KEY, created_at);
            node.Add(COMPLETED_AT_KEY, completed_at);
            node.Add(SUCCESS_KEY, success);
            node.Add(NAME_KEY, name);
            node.Add(ID_KEY, id);
            return node;
        }

        public override string ToString()
        {
            return string.Format("[SbsCommand: created_at={0}, completed_at={1}, success={2}, name={3}, id={4}]", created_at, completed_at, success, name, id);
        }
    }

    /// <summary>
    /// Carries no arguments, so the base Update and Serialize cover it.
    /// </summary>
    public class ResetPlayerProgressData : SbsCommandData
    {
        public override SbsCommandDataType type { 
            get {
                return SbsCommandDataType.ResetPlayerProgress;
            }
        }
    }

    public abstract class SbsCommandFloatData : SbsCommandData
    {
        public float argument { get; private set; }

        public override void Update(JSONNode node)
        {
            base.Update(node);


            // For args [2.5, 7] the argument becomes 2.5 and later elements are ignored; an absent
            // or empty array throws with the whole node in the message.
            JSONArray array = node.GetCollection(ARGUMENTS_KEY, null);
            if (array != null && array.Count > 0)
            {
                argument = array[0].AsFloat();
            }
            else
            {
                throw new ArgumentException("SBS COMMAND FLOAT DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize(node));
            }
        }

        public override JSONNode Serialize()
        {
            var data = base.Serialize();
            // Written back as a one-element list, so only the first argument survives a round
            // trip.
            data.Add(ARGUMENTS_KEY, new System.Collections.Generic.List<float>() { argument });
            return data;
        }

        /// <summary>
        /// Nested in the float base, so outside code names it through SbsCommandFloatData.
        /// </summary>
        public class SetCompanionChargeMultiplierData : SbsCommandFloatData
        {
            public override SbsCommandDataType type
            {
                get
                {
                    return SbsCommandDataType.SetCompanionChargeMultiplier;
                }
            }
        }

        public class AddUnlimitedLivesData : SbsCommandFloatData
        {
            public override SbsCommandDataType type
            {
                get
                {
                    return SbsCommandDataType.AddUnlimitedLives;
                }
            }
        }
    }
}
