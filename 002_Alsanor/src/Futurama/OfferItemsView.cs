using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Lists the contents of an offer: one item view per entry, named after the item type and
	/// labelled with its amount.
	/// </summary>
	public class OfferItemsView : MonoBehaviour
	{
		public GameObject itemPrefab;
		public Transform container;

		private readonly List<GameObject> _items = new List<GameObject>();

		public void InitContent(List<OfferPackageData.Item> content)
		{
			_items.ForEach(Destroy);
			_items.Clear();
			foreach (var item in content)
			{
				var itemView = Instantiate(itemPrefab);
				itemView.transform.SetParent(container != null ? container : transform);
				itemView.name = item.itemType == OfferPackageData.ItemTypeId.Boost ? item.boostType.ToString() : item.itemType.ToString();
				var label = itemView.GetComponentInChildren<TextMeshProUGUI>();
				if (label != null)
				{
					label.text = "x" + item.amount;
				}
				itemView.SetActive(true);
				_items.Add(itemView);
			}
		}
	}
}
