/*
 * Shows the boost info title and passes each ViewData to the item row at the same index. onClose
 * forwards the close button to its subscribers.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class PreGameBoostInfoView : WireableView, IPreGameBoostInfoView
    {
        public TextMeshProUGUI titleLabel;
        public PreGameBoostInfoItemView[] items;

        public PreGameBoostInfoMediator.ViewData[] viewData { private get; set; }
        
        public event Action onClose;

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }
        
        public override void Refresh()
        {
            // When there are fewer data entries than item rows, nothing is updated at all.
            if (viewData.Length >= items.Length)
            {
                for (int i = 0, l = items.Length; i < l; i++)
                {
                    items[i].Setup(viewData[i]);
                }
            }
        }

        public void OnClose()
        {
            onClose();
        }
    }
}
