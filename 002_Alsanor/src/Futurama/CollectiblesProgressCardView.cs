/*
 * Shows a progress card marker for one rarity tier. Init enables only the icon whose index equals
 * the tier, then SetUnlockStatus sets every icon's alpha to one of two configured values. SetAlpha
 * reuses a cached Color field to copy, change and write back each image colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class CollectiblesProgressCardView : MonoBehaviour
    {
        public float lockedAlpha;
        public float unlockedAlpha;

        public GameObject cardContent;
        public GameObject[] rarityIcons;

        public Collection.Card.Tier tier;

        Color _color = Color.white;

        public void Init(Collection.Card.Tier tier, bool unlocked)
        {
            this.tier = tier;

            for (int i = 0; i < rarityIcons.Length; i++)
            {
                // Only the icon at the tier's index is shown, unlike the card views that show
                // every icon up to the tier.
                rarityIcons[i].SetActive(i == (int)tier);
            }

            SetUnlockStatus(unlocked);
        }

        public void SetUnlockStatus(bool unlocked)
        {
            var alpha = unlocked ? unlockedAlpha : lockedAlpha;

            for (int i = 0; i < rarityIcons.Length; i++)
            {
                Image image = rarityIcons[i].GetComponent<Image>();
                SetAlpha(ref image, alpha);
            }
        }

        private void SetAlpha(ref Image image, float alpha)
        {
            _color = image.color;
            _color.a = alpha;
            image.color = _color;
        }
    }
}
