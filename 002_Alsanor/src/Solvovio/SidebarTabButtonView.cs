/*
 * A sidebar tab that swaps its background sprite between selected and unselected, and shows or
 * hides its whole GameObject. Selecting it also moves it to the end of its parent's children, so
 * it draws above its sibling tabs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio{
    public class SidebarTabButtonView : MonoBehaviour{

        public Image background;
        public Sprite selectedSprite;
        public Sprite unselectedSprite;

        #region Public methods

        public void SetSelected(bool isSelected){
            if (isSelected){
                background.sprite = selectedSprite;
                // In Unity UI the last sibling renders on top; deselecting leaves the order as it
                // is, so only a newly selected tab changes the order.
                transform.SetAsLastSibling();
            }
            else{
                background.sprite = unselectedSprite;
            }
        }

        public void SetVisible(bool isVisible){
            gameObject.SetActive(isVisible);
        }
        #endregion
    }
}
