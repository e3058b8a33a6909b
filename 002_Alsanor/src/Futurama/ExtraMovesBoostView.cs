/*
 * Shows the icon matching a boost type next to an amount text.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	public class ExtraMovesBoostView : MonoBehaviour
	{
		public GameObject[] boostImages;
		public TextMeshProUGUI amountLabel;

		public void Init(BoostType boostType, string amount)
		{
			// All icons are hidden first, so a boost type not in the switch shows none. The array
			// needs at least three entries in TileClear, Hailstorm, ItemSwap order.
			foreach (var boostImage in boostImages)
			{
				boostImage.SetActive(false);
			}
			switch (boostType)
			{
				case BoostType.TileClear:
					boostImages[0].SetActive(true);
					break;
				case BoostType.Hailstorm:
					boostImages[1].SetActive(true);
					break;
				case BoostType.ItemSwap:
					boostImages[2].SetActive(true);
					break;
			}
			amountLabel.text = amount;
		}
	}
}
