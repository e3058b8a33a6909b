/*
 * Shows one starter pack item: an amount label, and the child icon under the container whose name
 * matches the type.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class StarterPackItemView : MonoBehaviour
    {
        public TextMeshProUGUI amountText;
        public Transform contentContainer;

        public string type
        {
            set
            {
                foreach (Transform t in contentContainer)
                {
                    // Exact name comparison, so if no child matches, every icon is hidden.
                    t.gameObject.SetActive(t.gameObject.name == value);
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
