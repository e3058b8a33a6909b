/*
 * One row of a friend picker list: shows a friend's name, hard-mode badge, portrait and checkmark,
 * and on tap reports its row index to the eventTarget object through the IListSelectionTarget
 * event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class MFSFriendView : MonoBehaviour, IPointerClickHandler
    {
        public GameObject eventTarget;
        public int index { get; set; }

        /// <summary>
        /// Selection is stored only as the checkmark image's enabled state; there is no separate
        /// field.
        /// </summary>
        public bool selected
        {
            get
            {
                return _checkmarkSprite.enabled;
            }

            set
            {
                _checkmarkSprite.enabled = value;
            }
        }

        public Sprite portrait
        {
            set
            {
                // A null sprite falls back to the serialized default picture.
                if (value != null)
                {
                    _portrait.sprite = value;
                }
                else
                {
                    _portrait.sprite = _fallbackPicture;
                }
            }
        }

        public string nameLabel
        {
            set
            {
                _nameLabel.text = value;
            }
        }

        [SerializeField] private TextMeshProUGUI _nameLabel;
        [SerializeField] private Image _checkmarkSprite;
        [SerializeField] private Image _portrait;
        [SerializeField] private Sprite _fallbackPicture;

        public HardModeBadgeViewBase badgeView;

        public void Init(string name, int hardMode)
        {
            _nameLabel.text = name;
            // The badge shows the given hard-mode level.
            badgeView.SetHardMode(hardMode);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Sends the row index to every IListSelectionTarget component on eventTarget;
            // eventData is not forwarded, and a null eventTarget reaches no handler.
            ExecuteEvents.Execute<IListSelectionTarget>(eventTarget, null, (x, y) => x.OnListItemSelected(index));
        }
    }
}
