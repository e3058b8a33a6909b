/*
 * Shows a notification count as text and hides its badge object whenever the count is zero or
 * negative.
 */
using UnityEngine;
using TMPro;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class HelpshiftNotificationCounterView:MediatableView, IHelpshiftNotificationCounterView
    {
        public TextMeshProUGUI notificationCountLabel;

        public GameObject notificationCounter;

        public void SetNotificationCount(int count)
        {
            // If either reference is unassigned, the call does nothing.
            if (notificationCountLabel != null && notificationCounter != null)
            {
                notificationCountLabel.text = count.ToString();
                notificationCounter.gameObject.SetActive(count > 0);
            }
        }
    }
}
