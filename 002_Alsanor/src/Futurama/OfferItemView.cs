/*
 * Displays one offer item. Setting type activates only the child of contentContainer whose
 * GameObject name equals the value, and setting amount writes the label text.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class OfferItemView : MonoBehaviour
    {
        public TextMeshProUGUI amountText;
        public Transform contentContainer;

        public string type
        {
            set
            {
                foreach(Transform child in contentContainer)
                {
                    // Non-matching children are deactivated, so a value that matches no name
                    // leaves every child hidden.
                    child.gameObject.SetActive(child.gameObject.name == value);
                }
            }
        }

        public string amount
        {
            set
            {
                amountText.text = value;
            }
        }

    }
}
