/*
 * Scrolling list selector. Init stores item names, a selection callback and the preselected index,
 * and then RefreshView fills the list. Row views are reused across calls: more are instantiated
 * under the scroll parent when needed, and surplus rows are hidden. A click routed from a row
 * highlights that row at once and reports its index to the callback 0.2 seconds later.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
	public class UISelectorView : MonoBehaviour
	{
		public string title
		{
			set
			{
				titleLabel.text = value;
			}
		}

		public TMPro.TextMeshProUGUI titleLabel;

		public GameObject selectorItemPrefab;

		public GameObject scrollViewParent;

		private List<string> _items;

		private Action<int> _onItemSelected;

		private int _selectedItem;

		private bool _inTransition;

		private List<UISelectorViewItem> _selectorItems = new List<UISelectorViewItem>();

		/// <summary>
		/// The default of -1 matches no row index, so no row starts selected.
		/// </summary>
		public void Init (List<string> items, Action<int> onItemSelected, int selectedItem = -1)
		{
			this._items = items;
			this._onItemSelected = onItemSelected;
			this._selectedItem = selectedItem;

			RefreshView ();
		}

		private void RefreshView ()
		{
			for (int i = 0, count = _items.Count; i < count; i++) {
				var itemName = _items[i];
				UISelectorViewItem selectorView = null;
				if (i < _selectorItems.Count) {
					selectorView = _selectorItems [i];
				} else {
					// New rows are created only when the list is longer than any earlier list
					// shown.
					var go = Instantiate (selectorItemPrefab);
					go.transform.SetParent (scrollViewParent.transform);
					go.transform.localPosition = Vector3.zero;
					go.transform.localScale = Vector3.one;
					selectorView = go.GetComponent<UISelectorViewItem> ();
					_selectorItems.Add (selectorView);
				}

				selectorView.gameObject.SetActive (true);
				selectorView.selector = this;
				// Even indices get the dark background and odd ones the light background, giving
				// alternating row colours.
				selectorView.Init (i, itemName, i == _selectedItem, i % 2 == 0);
			}

			// Rows left over from a longer earlier list are hidden rather than destroyed.
			for (int i = _items.Count; i < _selectorItems.Count; i++) {
				_selectorItems [i].gameObject.SetActive (false);
			}
		}

		public void OnItemSelected (int id)
		{
			// Clicks are ignored until the delayed callback for the previous click has run and
			// cleared this flag.
			if (_inTransition) {
				return;
			}
			_inTransition = true;

			//update active state
			foreach (var item in _selectorItems) {
				// Rows are matched by their itemId, so the highlight moves to the clicked row and
				// is removed from all others, hidden rows included.
				item.selectedImage.gameObject.SetActive (item.itemId == id);
			}

			//Wait a little while
			StartCoroutine (CallOnItemSelectedDelayed (0.2f, id));
		}

		private IEnumerator CallOnItemSelectedDelayed(float time, int id)
		{
			yield return new WaitForSeconds (time);
			this._onItemSelected(id);
			_inTransition = false;
		}

		private void OnDestroy()
		{
			selectorItemPrefab = null;
		}
	}
}
