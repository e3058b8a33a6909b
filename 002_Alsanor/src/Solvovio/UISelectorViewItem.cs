/*
 * One row of a UISelectorView. Init sets its label, index, selected marker and button normal
 * colour, and OnSelected passes the stored index back to the owning selector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
	public class UISelectorViewItem : MonoBehaviour {

		public TMPro.TextMeshProUGUI label;

		public Image selectedImage;
        public Button button;

        public Color darkenBackgroundColor;
        public Color lightBackgroundColor;

		public UISelectorView selector { private get; set; }
		public int itemId { get; set; }

		public void Init(int newId, string labelText, bool selected, bool darkenBackground) {
			label.text = labelText;
			this.itemId = newId;
			selectedImage.gameObject.SetActive (selected);
            // ColorBlock is a struct, so it is copied, changed and assigned back for the new
            // colour to take effect.
            ColorBlock colors = button.colors;
            colors.normalColor = darkenBackground ? darkenBackgroundColor : lightBackgroundColor;
            button.colors = colors;
		}

		public void OnSelected() {
			selector.OnItemSelected (itemId);
		}
	}
}
