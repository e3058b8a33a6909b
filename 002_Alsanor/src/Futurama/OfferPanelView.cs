/*
 * Shows only the child of contentContainer whose GameObject name equals the assigned type and
 * hides every other child. When no child's name matches, defaultPanel is switched on instead.
 * Setting the write-only type property is the only entry point.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class OfferPanelView : MonoBehaviour
    {
        public Transform contentContainer;
        public GameObject defaultPanel;

        public string type
        {
            set
            {
                var found = false;
                foreach (Transform child in contentContainer)
                {
                    child.gameObject.SetActive(child.gameObject.name == value);
                    found |= child.gameObject.name == value;
                }
                
                if (!found)
                {
                    defaultPanel.SetActive(true);
                }
            }
        }
    }
}
