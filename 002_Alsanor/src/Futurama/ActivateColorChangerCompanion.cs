/*
 * Recolors the board when a color-changer companion is activated on a gem whose color differs from
 * the companion's current color, using board, activatedIndex and companion from the
 * ActivateCompanion base class. Every changeable gem sharing that gem's original color takes the
 * companion color; zombie-colored gems are replaced by new normal gems instead.
 */
using strange.extensions.context.api;

namespace Alsanor.Futurama
{
    public class ActivateColorChangerCompanion : ActivateCompanion {
        public ActivateColorChangerCompanion ()
        {
        }

        [Inject]
        public IColors colors { get; set; }

        [Inject]
        public SetNewCompanionColorSignal setNewCompanionColor { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        public override void Execute ()
        {
            var gem = board.GetItemAt(LayerId.Items, activatedIndex);

            // Uncolored or locked-color gems end the activation with no signals dispatched.
            if (gem == null || !gem.HasComponent(CId.ItemColor) || gem.HasComponent(CId.PreventColorChanging)) {
                return;
            }

            var colorComp = gem.GetComponent<ItemColor>(CId.ItemColor);
            // Saved because the loop can rewrite this same component when it reaches the activated
            // cell, which would break later comparisons.
            var originalColor = colorComp.id;

            // Same color means nothing changes and the activation is not recorded.
            if (colorComp.id != companion.currentColor) {
                for (var index = 0; index < board.allIndices.Count; index++) {
                    var item = board.GetItemAt(LayerId.Items, index);
                    var cover = board.GetItemAt(LayerId.Covers, index);

                    if (item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.PreventColorChanging) && !cover.HasComponent(CId.Unlockable)) {
                        var comp = item.GetComponent<ItemColor>(CId.ItemColor);
                    
                        if (comp.id == originalColor) {
                            // Zombie gems get a fresh normal gem instead of a rewritten color.
                            if (comp.id == ColorId.Zombie) {
                                ZombieItemReplacement(item, index, companion.currentColor);
                            } else {
                                comp.id = companion.currentColor;
                                item.EnsureComponent(CId.UpdateViewColor);
                            }
                        }
                    }
                }

                // Repeated here so the activated gem changes even when the loop skipped it, for
                // example under an Unlockable cover.
                colorComp.id = companion.currentColor;
                gem.EnsureComponent(CId.UpdateViewColor);

                setNewCompanionColor.Dispatch();
                ActivatedCompanion();
                EnterRenderCompanionActivation();
            }
        }

        void ZombieItemReplacement (Entitas.Entity targetItem, int targetIndex, ColorId newColor) {
            // PreventScoring is set first so the removal scores nothing, and spawnItem is false
            // because a new gem is placed at this index below.
            targetItem.EnsureComponent(CId.PreventScoring);
            removeAndScoreItem.Dispatch(targetItem, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });

            var newItem = entityCache.CreateEntity();
            itemFactory.InitNormalGem(newItem, targetIndex, newColor);
            board.SetItemAt(LayerId.Items, newItem, targetIndex);
            newItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
        }
    }
}
