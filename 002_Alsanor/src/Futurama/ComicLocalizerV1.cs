/*
 * At start, fills the label with the localized string for its key, looked up with no format
 * arguments. This happens only when a Services-tagged object exists and this object has a child.
 */
using UnityEngine;
using TMPro;
using Alsanor.Lambda;

namespace Alsanor.Futurama
{
    public class ComicLocalizerV1 : MonoBehaviour
    {
        public TextMeshProUGUI text;
        public string localizationKey;

        private void Start()
        {
            GameObject services = GameObject.FindGameObjectWithTag("Services");
            if (services && transform.childCount > 0)
            {

                ILocalizationService localizationService = services.GetComponent<LocalizationService>();
                text.text = localizationService.GetText(localizationKey, new object[0]);
            }
        }
    }
}
