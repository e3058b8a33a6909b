/*
 * Shared boost state: settable lists of activated and executed BoostType values, move item data, a
 * replaceable callback, and Reset.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IPregameBoost
    {
        List<BoostType> activatedBoosts { get; set; }
        List<BoostType> executedBoosts { get; set; }
        List<MoveItemData> moveItemData { get; set; }
        Action executeBoostAction { get; set; }
        void Reset();
    }
}
