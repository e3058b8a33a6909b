/*
 * Contract for the add-cards screen: it reports closing, buying a pack by id and buying a single
 * card by id and price, and it receives a title plus packs and offers to show.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IAddCardsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action<string> onBuyCardPackClicked;
        event Action<string, int> onBuyCardClicked;
        string titleText { set; }
        void SetCardData(List<AddCardsMediator.CardPack> cardPacks, List<AddCardsMediator.CardOfferData> cardOfferData);
    }
}
