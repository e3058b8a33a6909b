/*
 * Tracks which boosts were activated and which have executed, along with move data and an action
 * to run a boost.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class PregameBoost : IPregameBoost
    {
        public PregameBoost()
        {
            moveItemData = new List<MoveItemData>();
            activatedBoosts = new List<BoostType>();
            executedBoosts = new List<BoostType>();
        }

        public List<BoostType> activatedBoosts { get; set; }
        public List<BoostType> executedBoosts { get; set; }
        public List<MoveItemData> moveItemData { get; set; }
        public Action executeBoostAction { get; set; }

        /// <summary>
        /// Clears only the two boost lists; moveItemData and executeBoostAction are kept.
        /// </summary>
        public void Reset()
        {
            activatedBoosts.Clear();
            executedBoosts.Clear();
        }
    }
}
