/*
 * The string counterpart of the int command data. `Update` reads the first arguments element as a
 * string after the base update, and `Serialize` writes it back as a one-element list.
 * `AddCardData` only fixes the command type.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public abstract class SbsCommandStringData : SbsCommandData
	{
		public class AddCardData : SbsCommandStringData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.AddCard;
				}
			}
		}

		public string argument
		{
			get;
			private set;
		}

		protected SbsCommandStringData()
		{
		}

		/// <summary>
		/// A missing or empty arguments array throws `ArgumentException`, with the node serialized
		/// into the message.
		/// </summary>
		public override void Update(JSONNode node)
		{
			base.Update(node);
			JSONArray collection = node.GetCollection(ARGUMENTS_KEY, null);
			if (collection != null && collection.Count > 0)
			{
				this.argument = collection[0].AsString();
			}
			else
			{
				throw new ArgumentException("SBS COMMAND STRING DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize(node, false));
			}
		}

		public override JSONNode Serialize()
		{
			JSONNode serialized = base.Serialize();
			Alsanor.Foundation.Json.Mutable.MutableJSONNode.Add(serialized, ARGUMENTS_KEY, new List<string>
			{
				this.argument
			});
			return serialized;
		}
	}
}
