/*
 * Keeps a list of command records loaded from the "Command" key-value bucket, rebuilding it from
 * disk at start-up and from newly arrived data when polled. Each rebuild turns JSON nodes into
 * command objects through the factory, recounts the commands without a completion time and raises
 * onCommandsUpdate. Marking a command processed stamps it, writes the whole list back to disk and
 * then reloads that file to pass it to network synchronization.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.ThreadSafe;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public class CommandBucketService : KeyValueStoreService, ICommandBucketService
    {
        public const int FORMAT_VERSION = 1;

        SbsCommandDataFactory _factory = new SbsCommandDataFactory();

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nobody has
        /// subscribed.
        /// </summary>
        event System.Action _onCommandsUpdate = () => {};

        public event System.Action onCommandsUpdate {
            add { _onCommandsUpdate += value; }
            remove { _onCommandsUpdate -= value; }
        }

        public CommandBucketService () : base()
        {
        }

        protected override string bucketName {
            get {
                return "Command";
            }
        }

        protected override string fileName {
            get {
                return "Command.json";
            }
        }

        protected override IMergeHandler mergeHandler {
            get {
                return new CommandBucketMergeHandler();
            }
        }

        protected override int formatVersion {
            get {
                return FORMAT_VERSION;
            }
        }

        protected override void Initialize() {
            base.Initialize();

            // A null node means nothing was loaded; the list then stays null and no event is
            // raised.
            var node = LoadFromDisk();
            if(node != null) {
                RefreshCommandData(node);

                uncompletedCommandsCount = GetIncompleteCommands().Count;
                _onCommandsUpdate();
            }
        }

        public void Sync()
        {
            // Reads the file rather than the in-memory list, so any change that should be
            // synchronized must be written first, as MarkAsProcessed does through Save.
            JSONNode node = LoadFromDisk();
            SynchronizeWithNetwork(node);
        }

        void Update()
        {
            // Polls the base state; only a NewDataAvailable flag leads to a rebuild.
            if(state == ServiceState.NewDataAvailable)
            {
                Refresh();
            }
        }
        
        void Refresh()
        {
            Log.Info("COMMAND BUCKET SERVICE: REFRESH COMMAND LIST");

            // Cleared first so the next poll does not rebuild again for the same data.
            state = ServiceState.Idle;
            // The shared data node is read only under dataLock; the disk write below runs after
            // the lock is released.
            lock(dataLock)
            {
                RefreshCommandData(data);
            }

            WriteToDisk(data);
            uncompletedCommandsCount = GetIncompleteCommands().Count;
            _onCommandsUpdate();
        }

        void RefreshCommandData(JSONNode node)
        {
            if (commands == null)
            {
                commands = new List<SbsCommandData>();
            }

            // Cleared in place so callers already holding the commands list see the new contents;
            // nodes for which the factory returns null are dropped.
            commands.Clear();
            foreach (JSONNode commandNode in node.AsCollection(null))
            {
                SbsCommandData commandData = _factory.CreateData(commandNode);
                if (commandData != null)
                {
                    commands.Add(commandData);
                }
            }
        }

        public SbsCommandData GetCommandById(string id)
        {
            if (commands == null)
            {
                return null;
            }

            return commands.Find((c) => c.id == id);
        }

        public List<SbsCommandData> GetIncompleteCommands()
        {
            if (commands != null)
            {
                // A completed_at of zero or less counts as not done, and zero is what Update
                // assigns when the key is missing.
                return commands.FindAll((c) => c.completed_at <= 0);
            }

            return new List<SbsCommandData>();
        }

        public void MarkAsProcessed(string id, bool success)
        {
            Log.Info("COMMAND BUCKET SERVICE: MARKING AS PROCESSED " + id + " " + success);

            // The id must match a loaded command; otherwise Find yields null and the next line
            // throws.
            SbsCommandData commandData = commands.Find((c) => c.id == id);
            commandData.completed_at = Alsanor.ThreadSafe.Time.EpochTime();
            commandData.success = success;

            uncompletedCommandsCount = GetIncompleteCommands().Count;
            _onCommandsUpdate();
            // Save writes the list before Sync reads the file back, so the new completion is what
            // gets synchronized.
            Save();
            Sync();
        }

        void Save()
        {
            JSONArray array = JSON.Factory.CreateArray();
            foreach(SbsCommandData command in commands)
            {
                array.Add(command.Serialize());
            }
            WriteToDisk(array);
        }

        public int uncompletedCommandsCount { get; private set; }

        public List<SbsCommandData> commands { get; private set; } 
    }
}
