/*
 * Fills one boost info row: the title, description and lock icon come from the view data. Across
 * both icon arrays at most one icon is shown, picked from boostIcons when the boost is unlocked
 * and from lockedBoostIcons when it is locked.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class PreGameBoostInfoItemView : MonoBehaviour
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public GameObject[] boostIcons;
        public GameObject[] lockedBoostIcons;
        public GameObject lockIcon;

        public void Setup(PreGameBoostInfoMediator.ViewData data)
        {
            titleLabel.text = data.title;
            descriptionLabel.text = data.description;

            lockIcon.SetActive(data.locked);

            // Index 0 is PrechargeCompanion, 1 is ColorSort and 2 is SuperDroneBulletBombRainbow.
            // An array shorter than three is left untouched.
            if (boostIcons.Length >= 3)
            {
                boostIcons[0].SetActive(data.type == BoostType.PrechargeCompanion && !data.locked);
                boostIcons[1].SetActive(data.type == BoostType.ColorSort && !data.locked);
                boostIcons[2].SetActive(data.type == BoostType.SuperDroneBulletBombRainbow && !data.locked);
            }
            if (lockedBoostIcons.Length >= 3)
            {
                lockedBoostIcons[0].SetActive(data.type == BoostType.PrechargeCompanion && data.locked);
                lockedBoostIcons[1].SetActive(data.type == BoostType.ColorSort && data.locked);
                lockedBoostIcons[2].SetActive(data.type == BoostType.SuperDroneBulletBombRainbow && data.locked);
            }
        }
    }
}
