/*
 * Turns a JSON command node into a typed command object in three steps. The "name" value is parsed
 * into SbsCommandDataType without regard to case, Create maps that type to a new instance, and the
 * instance fills itself from the node through Update. Each failing step yields null, with a logged
 * warning for an unknown name or for an ArgumentException thrown by Update.
 */
using System;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Builds the command class named by a node's "name" (an SbsCommandDataType name, any case).
	/// Unknown names and nodes that fail to parse give null.
	/// </summary>
	public class SbsCommandDataFactory
	{
		public SbsCommandData CreateData(JSONNode node)
		{
			SbsCommandDataType type;
			if (!Enum.TryParse(node.GetString(SbsCommandData.NAME_KEY, string.Empty), true, out type))
			{
				// The whole node is serialized into the warning so the rejected command can be
				// seen in the log.
				Log.Warning("SBS COMMAND FACTORY : UNKNOWN COMMAND " + JSON.Serialize(node), string.Empty);
				return null;
			}
			SbsCommandData data = Create(type);
			// A type that parses but has no case in Create also ends here, without any log entry.
			if (data == null)
			{
				return null;
			}
			try
			{
				// Only ArgumentException is caught; any other exception from Update leaves this
				// method.
				data.Update(node);
			}
			catch (ArgumentException exception)
			{
				Log.Warning(exception.Message, string.Empty);
				return null;
			}
			return data;
		}

		private static SbsCommandData Create(SbsCommandDataType type)
		{
			switch (type)
			{
				case SbsCommandDataType.AddCurrency: return new SbsCommandIntData.AddCurrencyData();
				case SbsCommandDataType.SetCurrency: return new SbsCommandIntData.SetCurrencyData();
				case SbsCommandDataType.AddLives: return new SbsCommandIntData.AddLivesData();
				case SbsCommandDataType.SetLives: return new SbsCommandIntData.SetLivesData();
				case SbsCommandDataType.UnlockLevel: return new SbsCommandIntData.UnlockLevelData();
				case SbsCommandDataType.AddBoosters: return new SbsCommandIntData.AddBoostersData();
				case SbsCommandDataType.SetCompanionChargeMultiplier: return new SbsCommandFloatData.SetCompanionChargeMultiplierData();
				case SbsCommandDataType.AddUnlimitedLives: return new SbsCommandFloatData.AddUnlimitedLivesData();
				case SbsCommandDataType.ResetPlayerProgress: return new ResetPlayerProgressData();
				case SbsCommandDataType.AddCard: return new SbsCommandStringData.AddCardData();
				default: return null;
			}
		}
	}
}
