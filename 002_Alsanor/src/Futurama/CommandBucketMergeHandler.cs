using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Joins the local and server command lists by id: the server's commands in its order, then
	/// local ones it lacks. A command completed on either side stays completed with the local
	/// outcome.
	/// </summary>
	public class CommandBucketMergeHandler : IMergeHandler
	{
		public ISbsData HandleMerge(ISbsData myData, ISbsData serverData)
		{
			Dictionary<string, JSONNode> local = new Dictionary<string, JSONNode>();
			foreach (JSONNode command in Commands(myData))
			{
				local[command.GetString(SbsCommandData.ID_KEY, string.Empty)] = command;
			}
			JSONArray merged = JSON.Factory.CreateArray();
			foreach (JSONNode command in Commands(serverData))
			{
				string id = command.GetString(SbsCommandData.ID_KEY, string.Empty);
				JSONNode mine;
				bool completedHere = local.TryGetValue(id, out mine) && mine.GetInt(SbsCommandData.COMPLETED_AT_KEY, 0) > 0;
				merged.Add(completedHere ? mine : command);
				local.Remove(id);
			}
			foreach (JSONNode command in Commands(myData))
			{
				if (local.ContainsKey(command.GetString(SbsCommandData.ID_KEY, string.Empty)))
				{
					merged.Add(command);
				}
			}
			return new SbsRichData(JSON.Serialize(merged), CommandBucketService.FORMAT_VERSION);
		}

		private static List<JSONNode> Commands(ISbsData data)
		{
			List<JSONNode> commands = new List<JSONNode>();
			if (data != null && !string.IsNullOrEmpty(data.Data) && data.Data != "null")
			{
				foreach (JSONNode command in JSON.Deserialize(data.Data).AsCollection(null))
				{
					commands.Add(command);
				}
			}
			return commands;
		}
	}
}
