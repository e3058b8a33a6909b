/*
 * Shows one purchasable card pack in a table cell. Init shows the pack image whose id matches,
 * sets a sprite for each card slot by tier and fills the text labels. It also keeps the pack id,
 * so that OnBuyClicked can raise onBuyClicked with it.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class CardPackView : TableViewCell
    {
        [Serializable]
        public class Pack
        {
            public string id;
            public GameObject image;
        }

        public List<Pack> packImages;
        public List<Image> cardImages;
        public List<Sprite> cardSprites;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI includesLabel;
        public TextMeshProUGUI[] tierContentLabels;
        public TextMeshProUGUI priceLabel;
        public TextMeshProUGUI buyButtonLabel;

        private string _id;

        public event Action<string> onBuyClicked = (id) => { };

        public void Init(AddCardsMediator.CardPack packInfo)
        {
            _id = packInfo.id;

            // Every image is toggled, so images for other packs are hidden, and if no id matches
            // then no image is shown.
            packImages.ForEach(o => o.image.SetActive(o.id == packInfo.id));

            for (var i = 0; i < packInfo.tiers.Count; i++)
            {
                // Each tier is cast to int and used as an index into cardSprites, e.g. a tier of
                // value 2 shows cardSprites[2]. cardImages needs at least tiers.Count entries.
                cardImages[i].sprite = cardSprites[(int)packInfo.tiers[i]];
            }
            titleLabel.text = packInfo.name;
            includesLabel.text = packInfo.includes;
            priceLabel.text = packInfo.price.ToString();
            // tierContentLabels needs at least as many entries as tierContent.
            for(var i = 0; i < packInfo.tierContent.Length; i++)
            {
                tierContentLabels[i].text = packInfo.tierContent[i];
            }
            buyButtonLabel.text = packInfo.buyButton;
        }

        public void OnBuyClicked()
        {
            onBuyClicked(_id);
        }
    }
}
