/*
 * One inbox row: its UI elements plus the ids and type that InboxScrollView.UpdateCell assigns,
 * and the selection report to eventTarget.
 */
using System.Collections.Generic;
using Alsanor.Randomizer.Innodel;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class MessageView : MonoBehaviour
    {
        public TextMeshProUGUI description;
        public TextMeshProUGUI buttonLabel;
        public Image typeIcon;
        public Image buttonImage;
        public Image[] portraits;
        public HardModeBadgeViewBase[] badges;

        public List<string> ids { get; set; }
        public string type { get; set; }
        public InboxScrollViewSelectionTarget eventTarget;

        void Awake()
        {
            // Every badge starts at hard-mode 0 before any row data arrives.
            foreach (var badge in badges)
            {
                badge.SetHardMode(0);
            }
        }

        public void OnItemSelected()
        {
            // eventTarget is set by UpdateCell, so this needs the cell filled first.
            eventTarget.OnListItemSelected(ids, type);
        }
    }
}
