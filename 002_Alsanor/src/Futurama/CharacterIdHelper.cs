/*
 * Pairs each CompanionTypeId with a CharacterId, fourteen pairs in all, with the Empty companion
 * mapped to CharacterId.Default.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class CharacterIdHelper
	{
		/// <summary>
		/// The indexer throws KeyNotFoundException for a companion type not listed here, so use
		/// TryGetValue where a type may be missing. The field is readonly but the Dictionary is
		/// not, so callers can still add or remove pairs. A duplicate key in this initializer would
		/// throw during type initialization.
		/// </summary>
		public static readonly Dictionary<CompanionTypeId, Alsanor.Futurama.CharacterId> characterForCompanionMap = new Dictionary<CompanionTypeId, Alsanor.Futurama.CharacterId>() {
			{ CompanionTypeId.Empty, Alsanor.Futurama.CharacterId.Default },
			{ CompanionTypeId.ColorCollect, Alsanor.Futurama.CharacterId.Fry },
			{ CompanionTypeId.InstaBomb, Alsanor.Futurama.CharacterId.Zapp },
			{ CompanionTypeId.Magneto, Alsanor.Futurama.CharacterId.Bender },
			{ CompanionTypeId.ColorChanger, Alsanor.Futurama.CharacterId.Leela },
			{ CompanionTypeId.ColumnBurster, Alsanor.Futurama.CharacterId.Calculon },
			{ CompanionTypeId.ColorBucket, Alsanor.Futurama.CharacterId.Hermes },
			{ CompanionTypeId.StarDroid, Alsanor.Futurama.CharacterId.Amy },
			{ CompanionTypeId.BombClassic, Alsanor.Futurama.CharacterId.Zoidberg },
			{ CompanionTypeId.RowBurster, Alsanor.Futurama.CharacterId.Lrrr },
			{ CompanionTypeId.Snake, Alsanor.Futurama.CharacterId.Farnsworth },
			{ CompanionTypeId.InkNeighbors, Alsanor.Futurama.CharacterId.Cubert },
			{ CompanionTypeId.Nibblonian, Alsanor.Futurama.CharacterId.Nibbler },
			{ CompanionTypeId.Shotgun, Alsanor.Futurama.CharacterId.Rusty },
		};
	}
}
