/*
 * Prepares boost handling for a game. It creates one entity to stand for boosts and lets the item
 * factory initialise it. It then builds boost.info, which maps each boost type to how many board
 * selections it needs and which signals handle activation, input and acceptance. Dispatching a
 * stored injected signal runs the command that BindGameCommands bound to that signal type, so this
 * table is how boost code reaches those commands.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Solvovio
{
    public class InitBoostInfo : Command
    {
        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public IEntityCache cache { get; set; }

        [Inject]
        public ActivateTileClearBoostSignal activateTileClearBoost { get; set; }

        [Inject]
        public HandleTileClearBoostSignal handleTileClearBoost { get; set; }

        [Inject]
        public AcceptTileClearBoostSignal acceptTileClearBoost { get; set; }

        [Inject]
        public ActivateItemSwapBoostSignal activateItemSwapBoost { get; set; }

        [Inject]
        public HandleItemSwapBoostSignal handleItemSwapBoost { get; set; }

        [Inject]
        public HandleBoostWithoutInputSignal handleBoostWithoutInput { get; set; }

        [Inject]
        public AcceptHailstormBoostSignal acceptHailstormBoost { get; set; }

        [Inject]
        public ActivateBoostWithoutInputSignal activateBoostWithoutInput { get; set; }

        [Inject]
        public AcceptSuperDroneDeliveryBoostSignal acceptSuperDroneDeliveryBoost { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        public override void Execute()
        {
            // Each run replaces boost.item and boost.info, so both describe only the entity and
            // signals created or injected in this run.
            boost.item = cache.CreateEntity();
            itemFactory.InitBoostItem(boost.item);
            // These three are new plain Signal objects made here, not the injected bound signals,
            // and only the ItemSwap entry uses them. Dispatching them runs only the listeners
            // added to these instances and no bound command.
            var uiOnlyInfo = new Signal();
            var tileBoostInfo = new Signal<int>();
            var acceptBoostInfo = new Signal();

            // TileClear is the only type that needs one selection; the other three need none.
            // Hailstorm and SuperDroneDelivery share their activation and input signals and differ
            // only in acceptAction.
            boost.info = new Dictionary<BoostType, BoostInfo>
            {
                {
                    BoostType.ItemSwap, new BoostInfo
                    {
                        requiredSelections = 0,
                        handleActivation = uiOnlyInfo,
                        acceptAction = acceptBoostInfo,
                        handleInput = tileBoostInfo
                    }
                },
                {
                    BoostType.TileClear, new BoostInfo
                    {
                        requiredSelections = 1,
                        handleActivation = activateTileClearBoost,
                        handleInput = handleTileClearBoost,
                        acceptAction = acceptTileClearBoost
                    }
                },
                {
                    BoostType.Hailstorm, new BoostInfo
                    {
                        requiredSelections = 0,
                        handleActivation = activateBoostWithoutInput,
                        handleInput = handleBoostWithoutInput,
                        acceptAction = acceptHailstormBoost
                    }
                },
                {
                    BoostType.SuperDroneDelivery, new BoostInfo
                    {
                        requiredSelections = 0,
                        handleActivation = activateBoostWithoutInput,
                        handleInput = handleBoostWithoutInput,
                        acceptAction = acceptSuperDroneDeliveryBoost
                    }
                }
            };
        }
    }
}
