/*
 * Color lookup between ColorId, string codes, sprite ids and UnityEngine Color, plus all colors
 * and the ids from a start id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IColors
	{
		IList<ColorId> allColors { get; }

		string GetColorCode(ColorId id);
		ColorId GetColorId(string colorCode);
		string GetSpriteId(ColorId id);
		Color GetColor(ColorId id);
		IList<ColorId> GetColorIds(ColorId startId);
	}
}
