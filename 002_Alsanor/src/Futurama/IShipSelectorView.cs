/*
 * Ship selector contract: Setup takes ship data and a starting index, and InitShips takes a
 * ShipId. Navigation runs through MoveLeft and MoveRight, while onNext, onPrevious, onClose and
 * onSelect report input.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IShipSelectorView : IWireableView, IMediatableView
    {
        event Action onNext;
        event Action onPrevious;
        event Action onClose;
        event Action<ShipId> onSelect;

        string titleText { set; }

        void Setup(List<ShipSelectorView.ShipViewData> shipData, int currentShipIndex);

        void InitShips(ShipId currentShip);
        void MoveRight();
        void MoveLeft();
        void PrepareHide();
    }
}
