/*
 * Command data whose argument is an int taken from the first element of the arguments array.
 * `Serialize` writes it back as a one-element list. The nested classes only fix the command type,
 * except `AddBoostersData`, which also carries a boost type read from the second element. Each
 * override chains to its base class, so the base fields are parsed and written as well.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public abstract class SbsCommandIntData : SbsCommandData
	{
		public class AddCurrencyData : SbsCommandIntData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.AddCurrency;
				}
			}
		}

		public class SetCurrencyData : SbsCommandIntData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.SetCurrency;
				}
			}
		}

		public class AddLivesData : SbsCommandIntData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.AddLives;
				}
			}
		}

		public class SetLivesData : SbsCommandIntData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.SetLives;
				}
			}
		}

		public class UnlockLevelData : SbsCommandIntData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.UnlockLevel;
				}
			}
		}

		public class AddBoostersData : SbsCommandIntData
		{
			public override SbsCommandDataType type
			{
				get
				{
					return SbsCommandDataType.AddBoosters;
				}
			}

			public BoostType boostType
			{
				get;
				set;
			}

			/// <summary>
			/// Requires at least two arguments. The boost type is parsed from index 1 first;
			/// `base.Update` then reads `argument` from index 0. For example, arguments [5, name]
			/// give `argument` 5 and a boost type parsed from name. Fewer than two arguments throw
			/// `ArgumentException`.
			/// </summary>
			public override void Update(JSONNode node)
			{
				JSONArray collection = node.GetCollection(ARGUMENTS_KEY, null);
				if (collection != null && collection.Count > 1)
				{
					this.boostType = EnumUtils.ParseEnum<BoostType>(collection[1].AsString());
					base.Update(node);
				}
				else
				{
					throw new ArgumentException("SBS COMMAND ADD BOOSTER DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize(node, false));
				}
			}

			public override JSONNode Serialize()
			{
				JSONNode serialized = base.Serialize();
				// `base.Serialize` has already added the arguments as [argument]. This call adds
				// them as the two-element list [argument, boost type name], the layout `Update`
				// expects.
				MutableJSONNode.Add(serialized, ARGUMENTS_KEY, new List<object>
				{
					this.argument,
					this.boostType.ToString()
				});
				return serialized;
			}
		}

		/// <summary>
		/// Set only by `Update`.
		/// </summary>
		public int argument
		{
			get;
			private set;
		}

		protected SbsCommandIntData()
		{
		}

		/// <summary>
		/// The base fields are parsed first. A missing or empty arguments array throws
		/// `ArgumentException`, with the whole node serialized into the message.
		/// </summary>
		public override void Update(JSONNode node)
		{
			base.Update(node);
			JSONArray collection = node.GetCollection(ARGUMENTS_KEY, null);
			if (collection != null && collection.Count > 0)
			{
				this.argument = collection[0].AsInt();
			}
			else
			{
				throw new ArgumentException("SBS COMMAND INT DATA : FAILED TO PARSE ARGUMENTS " + JSON.Serialize(node, false));
			}
		}

		public override JSONNode Serialize()
		{
			JSONNode serialized = base.Serialize();
			MutableJSONNode.Add(serialized, ARGUMENTS_KEY, new List<int>
			{
				this.argument
			});
			return serialized;
		}
	}
}
