/*
 * Holds a collections tab's toggle and name, and writes its notification count, showing the badge
 * only when that count is above zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
    public class CollectionsTabToggle : MonoBehaviour 
    {
        [SerializeField] private TextMeshProUGUI notificationCountLabel;
        [SerializeField] private GameObject notificationCounter;
        public Toggle toggle;
        public string tabName;

        public void UpdateNotificationCount(int count)
        {
            notificationCounter.SetActive(count > 0);
            notificationCountLabel.text = count.ToString();
        }
    }
}
