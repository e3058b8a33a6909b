/*
 * Registers its localization data with the LocalizationService under contextId while this object
 * lives, and removes that context when it is destroyed.
 */
using UnityEngine;
using Alsanor.Lambda;

namespace Alsanor.Futurama
{
    public class LocalizationBundleV1 : MonoBehaviour
    {
        public LocalizationSerializableDataV1 localizationData;
        public string contextId;
        private LocalizationService _localizationService;
        private bool _contextAdded = false;

        private void Awake()
        {
            // Nothing is registered without data and an id, without a Services-tagged object, or
            // when this object has no children.
            if (localizationData == null || contextId == null) { return; }

            GameObject services = GameObject.FindGameObjectWithTag("Services");
            if (services && transform.childCount > 0)
            {
                _localizationService = services.GetComponent<LocalizationService>();
                if (_localizationService != null)
                {
                    _localizationService.AddContext(contextId, localizationData.GetAsLocalizationContext());
                    _contextAdded = true;
                }
            }
        }

        private void OnDestroy()
        {
            // Removes only a context that this component added.
            if (_contextAdded)
            {
                _localizationService.RemoveContext(contextId);
                _contextAdded = false;
            }
        }
    }
}
