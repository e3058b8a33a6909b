/*
 * Builds board entities for a match-style game by stripping an entity and then attaching the
 * components for one item kind: type, board and screen position, behavior flags, hitpoints, color,
 * score, sounds, a view prefab and queued view events. Each public Init method first stores the
 * entity and its board index in _item and _index, and the protected helpers read those two fields,
 * so they must be set before any helper runs and two builds cannot interleave. Most Init methods
 * clear the entity through Reset() before adding anything. InitCover, InitField and InitTutorial
 * map one-character level codes to Init methods. When initFromLevelData is true, hitpoints,
 * options and colors are read from the level cell under the entity's board index. Some kinds also
 * register with itemCounter or the vending machine service.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.injector.api;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Keeps no per-item state beyond _item and _index, so one instance can build many entities one
    /// after another; nested calls such as InitCover into InitCagedCover simply overwrite both
    /// fields with the same values.
    /// </summary>
    public class ItemFactory : IItemFactory
    {
        /// <summary>
        /// Set by property injection before any Init call; used to turn a board index into grid
        /// coordinates, screen coordinates and the scroll offset that level lookups add to the row.
        /// </summary>
        [Inject]
        public IBoard board { get; set; }

        /// <summary>
        /// Source of the per-cell strings read by GetStringFromLevel, GetColorId and GetDirection,
        /// and of the shared hitpoint count given to every camouflage cover.
        /// </summary>
        [Inject]
        public ILevel level { get; set; }

        /// <summary>
        /// Supplies score amounts, attack values, converter product weights and bomb explosion
        /// flags that are copied into components when an item is built.
        /// </summary>
        [Inject]
        public ISettings settings { get; set; }

        /// <summary>
        /// Turns a LayerId into the layer name that level.GetFromLayer expects; GetColorId and
        /// GetDirection skip it and pass "fields" directly.
        /// </summary>
        [Inject]
        public ILayerMap layerMap { get; set; }

        /// <summary>
        /// Resolves the "Color" prefix plus a level color code into a ColorId, used by GetColorId
        /// and GetColorIdFromLevel.
        /// </summary>
        [Inject]
        public IColors colors { get; set; }

        /// <summary>
        /// Receives one string key for each counted item kind when it is built; most keys are the
        /// ItemTypeId name, keys gets the color number appended.
        /// </summary>
        [Inject]
        public IItemCounter itemCounter { get; set; }

        /// <summary>
        /// Reset(Entity) removes a rebuilt entity from hint.hintedItems so a hint doesn't keep
        /// pointing at an entity that now holds a different item.
        /// </summary>
        [Inject]
        public IHint hint { get; set; }

        /// <summary>
        /// Entity under construction; every protected helper writes to it, so each Init sets it
        /// before calling Reset() or any Add helper.
        /// </summary>
        Entity _item { get; set; }

        /// <summary>
        /// Board index of the entity under construction, read by AddBoardPosition,
        /// AddScreenPosition and AddHitpointsFromLevel; InitBoostItem leaves it unchanged because
        /// its helpers never read it.
        /// </summary>
        int _index { get; set; }

        /// <summary>
        /// Used only by InitVendingMachine to turn content type, color and hitpoints into the
        /// sprite id sent to the view.
        /// </summary>
        private SpriteTool _spriteTool = new SpriteTool();

        #region basic types

        /// <summary>
        /// Builds an invisible blocker on the items layer with no view component;
        /// InitConveyorBlocker reuses this whole setup as its first step.
        /// </summary>
        public void InitBlockingGem(Entity item, int index)
        {
            _item = item;
            _index = index;
            // Clears components, any existing view and any hint entry left from the entity's
            // previous item, so the AddComponent calls below start on an empty entity.
            Reset();
            AddItemType(ItemTypeId.Blocking);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);
        }


        /// <summary>
        /// Delegates to InitBlockingGem, which also does the Reset, so this method only adds what
        /// differs from a plain blocker.
        /// </summary>
        public void InitConveyorBlocker(Entity item, int index)
        {
            InitBlockingGem(item, index);
            // AddItemType goes through EnsureComponent, so this replaces the Blocking type id set
            // by InitBlockingGem rather than adding a second ItemType.
            AddItemType(ItemTypeId.ConveyorBlocker);
            item.PreventComponent(CId.ViewComponent);
            item.PreventComponent(CId.AddItemView);
            // Unlike the plain blocker, this variant does get a view, even though the entity keeps
            // the Invisible flag from InitBlockingGem.
            AddItemView("Prefabs/Game/Items/ConveyorBlockerPrefab");
        }

        /// <summary>
        /// Fields-layer spawner that carries DroppableSpawning on top of the plain spawner flags
        /// and has no view component.
        /// </summary>
        public void InitDroppableSpawningField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Spawning);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.Spawning);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.DroppableSpawning);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.PreventNibblonianMove);
        }

        /// <summary>
        /// Same component set as InitDroppableSpawningField except that Invisible is replaced by
        /// PreventClimbing and a spawner view is attached.
        /// </summary>
        public void InitVisibleDroppableSpawningField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Spawning);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.Spawning);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.DroppableSpawning);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventClimbing);
            AddItemView("Prefabs/Game/Items/SpawnerPrefab");
        }

        /// <summary>
        /// Invisible items-layer glue cell; unlike InitBlockingGem it is not Slippery and carries
        /// the Glue component instead.
        /// </summary>
        public void InitGlue(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Glue);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Glue);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);
        }

        /// <summary>
        /// Visible variant of the blocking gem: it drops Invisible, adds BlockShootingAndExplosions
        /// and attaches the iron blocker view.
        /// </summary>
        public void InitIronBlockingGem(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Blocking);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.BlockShootingAndExplosions);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);
            AddItemView("Prefabs/Game/Items/IronBlockerPrefab");
        }

        /// <summary>
        /// Invisible fields-layer spawner with no view; compared with the droppable spawner it
        /// lacks DroppableSpawning and adds UselessForHailstorm.
        /// </summary>
        public void InitSpawningField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Spawning);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.Spawning);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);
        }

        /// <summary>
        /// Unlike InitSpawningField, this adds neither ClimberLoseCondition nor Invisible, adds
        /// PreventClimbing and shows the spawner prefab.
        /// </summary>
        public void InitVisibleSpawningField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Spawning);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.Spawning);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventClimbing);
            AddItemView("Prefabs/Game/Items/SpawnerPrefab");
        }

        /// <summary>
        /// Window cell on the items layer; it is flagged Invisible yet still gets a window view.
        /// </summary>
        public void InitWindowGem(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Window);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Window);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);
            AddItemView("Prefabs/Game/Items/WindowPrefab");

        }

        /// <summary>
        /// Same as InitWindowGem without the view and without PreventNibblonianMove.
        /// </summary>
        public void InitInvisibleWindowGem(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Window);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Window);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.UselessForHailstorm);
        }

        /// <summary>
        /// Builds a one-hitpoint drone scored at settings.scoreObjectiveLayer, colored with the
        /// fixed Attack color and counted in itemCounter under its type name.
        /// </summary>
        public void InitAttackDrone(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.AttackDrone);
            AddScoreValue(settings.scoreObjectiveLayer);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.TargetableBySpider);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.PreventColorChanging);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ConverterMaterial);

            // The color is fixed to ColorId.Attack, and PreventColorChanging above keeps later
            // color effects from replacing it.
            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = ColorId.Attack;
            var attackValue = item.AddComponent<AttackValue>(CId.AttackValue);
            // Attack strength comes from settings.attackDronesAttackValue, whereas InitNormalGem
            // uses settings.normalDronesAttackValue.
            attackValue.amount = settings.attackDronesAttackValue;

            AddScoreColor(FuturamaColor.ORANGE);
            AddItemView("Prefabs/Game/Items/AttackDronePrefab");
            // Counter key is the enum name, so every attack drone adds to the same "AttackDrone"
            // entry.
            itemCounter.AddItem(ItemTypeId.AttackDrone.ToString());
        }

        /// <summary>
        /// Builds a blocking cannon whose start direction is read from the items-layer options
        /// cell, whatever initFromLevelData elsewhere says, and whose rotation state is set by
        /// isRotating.
        /// </summary>
        public void InitCannon(Entity item, int index, bool isRotating)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Cannon);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.CannonShooting);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.BlockShootingAndExplosions);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);

            // The reload list for the before-handle reloader names ToActivateOnceOnHit, the
            // one-shot activation marker added just above.
            var reloading = item.AddComponent<Reloadable>(CId.ReloadingBeforeHandleItem);
            reloading.componentIdsToReload = new[] { CId.ToActivateOnceOnHit };

            // The Rotating component is configured further down, after the direction has been read
            // from the level.
            var rotating = item.AddComponent<Rotating>(CId.Rotating);
            item.AddComponent(CId.ToRotate);

            // A second Reloadable under a different component id lists ToRotate, so the cannon
            // holds two reload rules keyed by different ids.
            var twoWayReloading = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
            twoWayReloading.componentIdsToReload = new[] { CId.ToRotate };

            // Reads the options string of this cell on the items layer; GetStringFromLevel applies
            // the board's scroll offset to the row.
            var directionString = GetStringFromLevel(LayerId.Items, "options", _index);
            // TryParse writes 0 into rotating.direction on failure, so the fallback must follow:
            // "3" gives 3, while an empty or non-numeric string gives 1.
            if (!Int32.TryParse(directionString, out rotating.direction))
                rotating.direction = 1;
            rotating.isRotating = isRotating;

            AddItemView("Prefabs/Game/Items/CannonPrefab");

            // After Reset no ItemEvents exist yet, so EnsureComponent creates the list; the Rotate
            // event is queued before the UpdateColor event.
            var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var cannonRotation = new ItemEvents.Event { id = ItemEventId.Rotate };
            cannonRotation.options["direction"] = rotating.direction;
            events.events.Add(cannonRotation);

            var rotatingColored = new ItemEvents.Event { id = ItemEventId.UpdateColor };
            // The view receives 1 for a rotating cannon and 0 for a fixed one.
            rotatingColored.options["color"] = isRotating ? 1 : 0;
            events.events.Add(rotatingColored);
        }

        /// <summary>
        /// Builds a swappable one-hitpoint gem that also shoots and rotates, colored by colorId and
        /// counted under "CannonGem".
        /// </summary>
        public void InitCannonGem(Entity item, int index, ColorId colorId, int direction)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.CannonGem);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.CannonShooting);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.ColorObjective);
            item.AddComponent(CId.PreventBounce);
            item.AddComponent(CId.Magnetic);

            var rotating = item.AddComponent<Rotating>(CId.Rotating);
            // Any direction of 6 or more is replaced by SeededRandom.NextInt(6): a passed 2 stays
            // 2, while 6 or 9 both draw a seeded random value.
            rotating.direction = (direction >= 6) ? SeededRandom.NextInt(6) : direction;
            rotating.isRotating = true;
            item.AddComponent(CId.ToRotate);

            var reloading = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
            // After a swap the reloader restores ToRotate, the marker added just above next to
            // Rotating.
            reloading.componentIdsToReload = new[] { CId.ToRotate };

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;
            // UpdateViewColor is added together with the ItemColor above so the view picks up
            // colorId.
            item.AddComponent(CId.UpdateViewColor);

            AddItemView("Prefabs/Game/Items/CannonGemPrefab");

            var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var cannonRotation = new ItemEvents.Event { id = ItemEventId.Rotate };
            // The view's Rotate event carries the final direction, including a randomly drawn one.
            cannonRotation.options["direction"] = rotating.direction;
            events.events.Add(cannonRotation);

            itemCounter.AddItem(ItemTypeId.CannonGem.ToString());
        }

        /// <summary>
        /// Registry of vending machine entities; InitVendingMachine appends each one it builds.
        /// </summary>
        [Inject]
        public IVendingMachine vendingMachine { get; set; }

        /// <summary>
        /// Builds a blocking vending machine whose content type comes from the first character of
        /// the items-layer options cell and whose hitpoints come from the level. It doesn't call
        /// Reset(), so it expects an entity that holds no components yet.
        /// </summary>
        public void InitVendingMachine(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            AddItemType(ItemTypeId.VendingMachine);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.ToCharge);

            // This local shares its name with the injected vendingMachine property; the property
            // is reached further down through this.vendingMachine.
            var vendingMachine = item.AddComponent<VendingMachineComponent>(CId.VendingMachine);
            // The first character's code value is cast directly to ItemTypeId, so the options cell
            // must hold at least one character; an empty string throws IndexOutOfRangeException.
            var type = (ItemTypeId)GetStringFromLevel(LayerId.Items, "options", index)[0];
            vendingMachine.contentType = type;
            // May be null when neither config map holds the content type; see
            // GetConfigTypeForItemType.
            vendingMachine.configType = GetConfigTypeForItemType(vendingMachine.contentType);
            vendingMachine.colorId = colorId;
            // Hitpoints are read from the items layer, added as a Hitpoints component and also
            // kept on the vending machine component for the sprite lookup below.
            vendingMachine.hitpoints = AddHitpointsFromLevel(LayerId.Items);

            AddItemView("Prefabs/Game/Items/VendingMachinePrefab");

            var events = new ItemEvents.Event { id = ItemEventId.Update };
            // The sprite id depends on content type, color and current hitpoints together,
            // computed by _spriteTool.
            events.options["type"] = _spriteTool.GetSpriteId(vendingMachine.contentType, vendingMachine.colorId, vendingMachine.hitpoints);
            item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(events);

            AddSound(CId.PlaySoundAtLayerHit, AudioId.VendingMaschineCharge);
            // this.vendingMachine is the injected registry, not the local component declared
            // above.
            this.vendingMachine.vendingMachines.Add(item);
        }

        /// <summary>
        /// Returns the config key for an item type by linear search: cover mappings are checked
        /// before item mappings, so when both maps hold the type the cover key wins; null when
        /// neither holds it.
        /// </summary>
        static string GetConfigTypeForItemType(ItemTypeId itemTypeId)
        {
            foreach ( var rule in ConfigCoverType.ToItemTypeId)
            {
                if (rule.Value == itemTypeId)
                    return rule.Key;
            }
            foreach (var rule in ConfigItemType.ToItemTypeId)
            {
                if (rule.Value == itemTypeId)
                    return rule.Key;
            }
            return null;
        }

        /// <summary>
        /// Builds a blocking wheel with colorCount colors, defaulting to 6. Like InitVendingMachine
        /// it skips Reset(), so the entity should hold no components yet.
        /// </summary>
        public void InitWheel(Entity item, int index, bool initFromLevelData = false, int colorCount = 6)
        {
            _item = item;
            _index = index;
            AddItemType(ItemTypeId.Wheel);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.BlockShootingAndExplosions);

            if (initFromLevelData)
            {
                // With level data the color count comes from the cell's "hitpoints" field and
                // overrides the colorCount argument; Convert.ToInt32 throws on a non-numeric
                // string.
                colorCount = GetIntFromLevel(LayerId.Items, "hitpoints", index);
            }
            var wheel = item.AddComponent<Wheel>(CId.Wheel);
            // The same colorCount goes to the Wheel component and to the view's SetColorCount
            // event below, so logic and view agree.
            wheel.Init(colorCount);

            var eventsComponent = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var setColorCountEvent = new ItemEvents.Event { id = ItemEventId.SetColorCount };
            setColorCountEvent.options["color_count"] = colorCount;
            eventsComponent.events.Add(setColorCountEvent);
            AddItemView("Prefabs/Game/Items/WheelPrefab");
        }

        #endregion

        /// <summary>
        /// Per-round state; InitBomb reads round.bombExplosions from it.
        /// </summary>
        [Inject]
        public IRound round { get; set; }

        /// <summary>
        /// Builds a one-hitpoint blocking climber colored by colorId and counted under "Climber".
        /// </summary>
        public void InitClimber(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Climber);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Climbing);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Charging);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.PreventMagnetActivation);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ColorObjective);
            item.AddComponent(CId.Magnetic);

            // The color is assigned by the caller; UpdateViewColor makes the view follow it.
            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;
            item.AddComponent(CId.UpdateViewColor);

            AddItemView("Prefabs/Game/Items/ClimberPrefab");
            itemCounter.AddItem(ItemTypeId.Climber.ToString());
        }

        /// <summary>
        /// Builds a dissolvable view-only effect entity on the items layer; it sets no ItemType, so
        /// anything checking type sees no ItemType component.
        /// </summary>
        public void InitCompanionColorCollect(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Dissolvable);
            AddItemView("Prefabs/Game/Items/CompanionColorCollectPrefab");
        }

        /// <summary>
        /// Same components as InitInkSplash, including the TintSplash type; only the view prefab
        /// differs.
        /// </summary>
        public void InitBlackHole(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            // Explosion of radius 1 and amount 1 with destroyAllLayers set, so it reaches every
            // layer of the cells it covers.
            var exploding = _item.AddComponent<Exploding>(CId.Exploding);
            exploding.radius = 1;
            exploding.amount = 1;
            exploding.destroyAllLayers = true;
            _item.AddComponent(CId.Dissolvable);
            AddItemType(ItemTypeId.TintSplash);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/BlackHolePrefab");
        }

        /// <summary>
        /// Builds a radius-1 exploding splash item; see InitBlackHole for the identical component
        /// set.
        /// </summary>
        public void InitInkSplash(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            var exploding = _item.AddComponent<Exploding>(CId.Exploding);
            exploding.radius = 1;
            exploding.amount = 1;
            exploding.destroyAllLayers = true;
            _item.AddComponent(CId.Dissolvable);
            AddItemType(ItemTypeId.TintSplash);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/InkSplashPrefab");
        }

        /// <summary>
        /// Builds a swappable blocking item that carries ToMoveNibblonian and prevents climbers
        /// from spawning on it.
        /// </summary>
        public void InitNibblonian(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Nibblonian);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.ToMoveNibblonian);
            item.AddComponent(CId.PreventSpawningClimber);

            var rotatableWhileSwapping = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
            // After a swap the reloader restores ToMoveNibblonian, the movement marker added
            // above.
            rotatableWhileSwapping.componentIdsToReload = new[] { CId.ToMoveNibblonian };

            AddItemView("Prefabs/Game/Items/NibblonianPrefab");
        }

        /// <summary>
        /// Builds a dissolvable items-layer entity typed RustySphereboom with its view; it gets no
        /// hitpoints or scoring.
        /// </summary>
        public void InitShotgun(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            _item.AddComponent(CId.Dissolvable);
            AddItemType(ItemTypeId.RustySphereboom);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/RustySphereboom");
        }

        /// <summary>
        /// Builds a snake entity that carries only type, positions and view.
        /// </summary>
        public void InitSnake(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Snake);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/SnakePrefab");
        }


        /// <summary>
        /// Builds a cage on the covers layer that blocks swaps and locks window, shot-blocking and
        /// spawning components beneath it. Hitpoints and options come from the level when
        /// initFromLevelData is true, otherwise from the arguments.
        /// </summary>
        public void InitCagedCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "")
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Caged);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.SwapBlocking);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.PreventCompanionTargeting);
            item.AddComponent(CId.PreventRainSpawning);
            item.AddComponent(CId.PreventAutoMerging);
            item.AddComponent(CId.PreventClimbing);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);

            // Each pair names a layer and a component id on the cell that the cage lists for
            // locking; ToBeLocked below marks the entity for that step.
            var locking = item.AddComponent<Locking>(CId.Locking);
            locking.componentsToLock = new List<KeyValuePair<LayerId, int>>()
        {
         new KeyValuePair<LayerId, int>(LayerId.Items, CId.Window),
         new KeyValuePair<LayerId, int>(LayerId.Items, CId.BlockShootingAndExplosions),
         new KeyValuePair<LayerId, int>(LayerId.Fields, CId.Spawning)
        };
            item.AddComponent(CId.ToBeLocked);

            if (initFromLevelData)
            {
                // With level data the level's hitpoints and options replace the arguments, so the
                // defaults of 1 and "" only apply to code-created cages.
                hitpoints = AddHitpointsFromLevel(LayerId.Covers);
                options = GetStringFromLevel(LayerId.Covers, "options", index);
            }
            else
            {
                // Without level data the hitpoints argument is added as is.
                AddHitpoints(hitpoints);
            }
            // An options value of "~" adds spider behavior: activation on death, a radius-1
            // explosion, a reload rule for ToMoveSpider after swaps and a CreateSpider view event.
            if (options == "~")
            {
                item.AddComponent(CId.Spider);
                item.AddComponent(CId.ActivateOnDeath);
                var spideringAfterSwap = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
                spideringAfterSwap.componentIdsToReload = new[] { CId.ToMoveSpider };
                var exploding = item.AddComponent<Exploding>(CId.Exploding);
                exploding.amount = 1;
                exploding.radius = 1;
                var itemEvents = item.AddComponent<ItemEvents>(CId.ItemEvents);
                var createSpider = new ItemEvents.Event { id = ItemEventId.CreateSpider };
                itemEvents.events.Add(createSpider);
            }

            // Start and current hitpoints in the view both equal the value chosen above, whether
            // from the level or from the argument.
            InitializeHitpointsView(hitpoints);
            AddItemView("Prefabs/Game/Items/CagedItemPrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCage);
        }

        /// <summary>
        /// Builds a camouflage cover that blocks matches, swaps, hits and spreading, locks a longer
        /// list of components than the cage, and uses level.camouflageHitpoints for every instance.
        /// </summary>
        public void InitCamouflageCover(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Camouflage);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.SwapBlocking);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.DestroyStopping);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.PreventCompanionTargeting);
            item.AddComponent(CId.PreventRainSpawning);
            item.AddComponent(CId.PreventColorSolving);
            item.AddComponent(CId.MatchBlocking);
            item.AddComponent(CId.PreventRotation);
            item.AddComponent(CId.Unlockable);
            item.AddComponent(CId.Unhittable);
            item.AddComponent(CId.PreventViralSpread);
            item.AddComponent(CId.PreventClimbing);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventEatenBySnake);
            item.AddComponent(CId.PreventNeighborHit);
            item.AddComponent(CId.PreventAutoMerging);

            var locking = item.AddComponent<Locking>(CId.Locking);
            // Compared with the cage, this list also holds the Warp and Conveying components of
            // the fields layer.
            locking.componentsToLock = new List<KeyValuePair<LayerId, int>>()
            {
                new KeyValuePair<LayerId, int>(LayerId.Items, CId.Window),
                new KeyValuePair<LayerId, int>(LayerId.Items, CId.BlockShootingAndExplosions),
                new KeyValuePair<LayerId, int>(LayerId.Fields, CId.Spawning),
                new KeyValuePair<LayerId, int>(LayerId.Fields, CId.Warp),
                new KeyValuePair<LayerId, int>(LayerId.Fields, CId.Conveying)
            };
            item.AddComponent(CId.ToBeLocked);

            // Hitpoints come from the level-wide camouflage value, not from this cell's hitpoints
            // field.
            AddHitpoints(level.camouflageHitpoints);

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = ColorId.Camouflage;
            InitializeHitpointsView(level.camouflageHitpoints);
            AddItemView("Prefabs/Game/Items/CamouflagePrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.HitCamouflage);
            AddSound(CId.PlaySoundOnDestroy, AudioId.RemoveCamouflage);

            // Only the exact option "t" queues an UpdateActive event with value true; any other
            // value, including empty, adds PreventScoring instead.
            var spriteId = GetStringFromLevel(LayerId.Covers, "options", index);
            if (spriteId == "t")
            {
                var events = _item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                var activate = new ItemEvents.Event { id = ItemEventId.UpdateActive, options = new Dictionary<string, object>{
                    {"value", true}
                  }
                };
                events.events.Add(activate);
            }
            else
            {
                item.AddComponent(CId.PreventScoring);
            }
        }

        /// <summary>
        /// Builds a chest cover with the camouflage cover's blocking flags and a color; with level
        /// data both hitpoints and color come from the cell, otherwise from the arguments.
        /// </summary>
        public void InitChestCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, 
                                   ColorId colorId = ColorId.Random)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Chest);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.SwapBlocking);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.DestroyStopping);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.PreventCompanionTargeting);
            item.AddComponent(CId.PreventRainSpawning);
            item.AddComponent(CId.PreventColorSolving);
            item.AddComponent(CId.MatchBlocking);
            item.AddComponent(CId.PreventRotation);
            item.AddComponent(CId.Unlockable);
            item.AddComponent(CId.Unhittable);
            item.AddComponent(CId.PreventViralSpread);
            item.AddComponent(CId.PreventClimbing);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventEatenBySnake);
            item.AddComponent(CId.PreventNeighborHit);
            item.AddComponent(CId.PreventAutoMerging);

            var locking = item.AddComponent<Locking>(CId.Locking);
            locking.componentsToLock = new List<KeyValuePair<LayerId, int>>()
            {
                new KeyValuePair<LayerId, int>(LayerId.Items, CId.Window),
                new KeyValuePair<LayerId, int>(LayerId.Items, CId.BlockShootingAndExplosions),
                new KeyValuePair<LayerId, int>(LayerId.Fields, CId.Spawning)
            };
            item.AddComponent(CId.ToBeLocked);

            if (initFromLevelData)
            {
                hitpoints = AddHitpointsFromLevel(LayerId.Covers);
                // A level color code of "?" resolves to ColorId.Random; any other code is looked
                // up as "Color" plus the code.
                colorId = GetColorIdFromLevel(LayerId.Covers, index);
            }
            else
            {
                AddHitpoints(hitpoints);
            }

            // The ItemColor is added after the branch so it gets the level color when level data
            // is used.
            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;
            item.AddComponent(CId.UpdateViewColor);

            InitializeHitpointsView(hitpoints);
            AddItemView("Prefabs/Game/Items/ChestPrefab");
        }

        /// <summary>
        /// Builds a one-hitpoint magnet on the covers layer that hits neighbors and can't be
        /// targeted by companions; it has no level-data path.
        /// </summary>
        public void InitMagnetCover(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Magnet);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.Magnet);
            item.AddComponent(CId.NeighborHitting);
            item.AddComponent(CId.PreventCompanionTargeting);
            AddHitpoints(1);
            AddItemView("Prefabs/Game/Items/MagnetCoverItemPrefab");
        }

        /// <summary>
        /// Builds a glass-like cover that blocks swaps and matches and can be hit by neighbors;
        /// hitpoints come from the level or the argument.
        /// </summary>
        public void InitMarmaladeCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "")
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Marmalade);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.SwapBlocking);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.PreventCompanionTargeting);
            item.AddComponent(CId.PreventRainSpawning);
            item.AddComponent(CId.PreventColorSolving);
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.MatchBlocking);
            item.AddComponent(CId.PreventRotation);
            item.AddComponent(CId.PreventAutoMerging);
            item.AddComponent(CId.PreventViralSpread);
            item.AddComponent(CId.PreventClimbing);
            item.AddComponent(CId.EatableByNibblonian);

            var locking = item.AddComponent<Locking>(CId.Locking);
            locking.componentsToLock = new List<KeyValuePair<LayerId, int>>()
            {
                new KeyValuePair<LayerId, int>(LayerId.Items, CId.Window),
                new KeyValuePair<LayerId, int>(LayerId.Items, CId.BlockShootingAndExplosions),
                new KeyValuePair<LayerId, int>(LayerId.Fields, CId.Spawning)
            };
            item.AddComponent(CId.ToBeLocked);

            if (initFromLevelData)
            {
                // The options string is read here but nothing later in this method uses it.
                hitpoints = AddHitpointsFromLevel(LayerId.Covers);
                options = GetStringFromLevel(LayerId.Covers, "options", index);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            InitializeHitpointsView(hitpoints);
            AddItemView("Prefabs/Game/Items/MarmaladePrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.HitGlasscover);
            AddSound(CId.PlaySoundOnDestroy, AudioId.RemoveGlasscover);
        }

        /// <summary>
        /// Adds ClimberSpawning on the covers layer with no view and no hitpoints.
        /// </summary>
        public void InitSpawnClimberCover(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.SpawnClimberField);
            item.AddComponent(CId.ClimberSpawning);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();

        }

        /// <summary>
        /// Builds a view-only effect on the items layer with no type or behavior components.
        /// </summary>
        public void InitColumnBursterEffect(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/ColumnBursterEffectPrefab");
        }

        /// <summary>
        /// Builds a dissolvable fields-layer background that scores per layer and plays a sound
        /// when hit; hitpoints come from the level's fields layer or the argument.
        /// </summary>
        public void InitBackgroundField(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.BackgroundField);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.Dissolvable);
            if (initFromLevelData)
            {
                hitpoints = AddHitpointsFromLevel(LayerId.Fields);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            // The view gets the final hitpoint count as both start and current value.
            InitializeHitpointsView(hitpoints);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            AddItemView("Prefabs/Game/Items/BackgroundFieldPrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveBackground);
        }

        /// <summary>
        /// Builds a conveyor field whose direction is stored both in the Conveying component and in
        /// a Rotate event for the view.
        /// </summary>
        public void InitConveyor(Entity item, int index, int direction)
        {
            _item = item;
            _index = index;
            Reset();
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            var conveyor = item.AddComponent<Conveying>(CId.Conveying);
            conveyor.direction = direction;
            AddItemType(ItemTypeId.ConveyorField);
            AddItemView("Prefabs/Game/Items/ConveyorField");

            // Update ItemEvents
            var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var rotateFieldEvent = new ItemEvents.Event { id = ItemEventId.Rotate };
            rotateFieldEvent.options["direction"] = direction;
            events.events.Add(rotateFieldEvent);
        }

        /// <summary>
        /// Builds a creator field that can be hit by neighbors, scores per layer and has borders;
        /// hitpoints come from the fields layer or the argument.
        /// </summary>
        public void InitCreatorFields(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Creator);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.Creator);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Borders);

            if (initFromLevelData)
            {
                hitpoints = AddHitpointsFromLevel(LayerId.Fields);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            InitializeHitpointsView(hitpoints);
            AddItemView("Prefabs/Game/Items/CreatorFieldPrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCreator);
        }

        /// <summary>
        /// Builds an invisible fields-layer placeholder with an Empty type and no screen position
        /// or view.
        /// </summary>
        public void InitEmptyField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            item.AddComponent(CId.Invisible);
            AddItemType(ItemTypeId.Empty);
            AddBoardPosition(LayerId.Fields);
        }

        /// <summary>
        /// Builds an entry field with borders and the default background view.
        /// </summary>
        public void InitEnterField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.EnterField);
            item.AddComponent(CId.Enter);
            item.AddComponent(CId.Borders);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/DefaultBackgroundField");
        }

        /// <summary>
        /// Builds an exit field with borders; unlike InitEnterField it sets no ItemType.
        /// </summary>
        public void InitExitField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            item.AddComponent(CId.Exit);
            item.AddComponent(CId.Borders);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            AddItemView("Prefabs/Game/Items/ExitField");
        }

        /// <summary>
        /// Builds a plain playable field with borders and the default background view and no type
        /// or behavior component.
        /// </summary>
        public void InitNormalField(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            item.AddComponent(CId.Borders);
            AddItemView("Prefabs/Game/Items/DefaultBackgroundField");
        }

        /// <summary>
        /// Builds a colored warp field; the color is chosen by the caller, typically through
        /// GetColorId in InitField.
        /// </summary>
        public void InitWarpField(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.WarpField);
            AddBoardPosition(LayerId.Fields);
            AddScreenPosition();
            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;
            item.AddComponent(CId.UpdateViewColor);
            AddItemView("Prefabs/Game/Items/WarpFieldPrefab");
            item.AddComponent(CId.Warp);
        }

        /// <summary>
        /// Builds a one-hitpoint bomb drone that explodes with radius 1 and amount 1 without
        /// reaching every layer; colored by colorId and counted under "BombDrone".
        /// </summary>
        public void InitBombDrone(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.BombDrone);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.ColorObjective);
            item.AddComponent(CId.PreventBounce);
            item.AddComponent(CId.Magnetic);

            var exploding = item.AddComponent<Exploding>(CId.Exploding);
            exploding.amount = 1;
            // Setting destroyAllLayers to false keeps this blast on fewer layers than
            // InitBlackHole or InitInkSplash.
            exploding.destroyAllLayers = false;
            exploding.radius = 1;

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;

            item.AddComponent(CId.UpdateViewColor);

            AddItemView("Prefabs/Game/Items/BombDronePrefab");
            itemCounter.AddItem(ItemTypeId.BombDrone.ToString());
        }

        /// <summary>
        /// Builds a standard one-hitpoint colored gem worth settings.scoreItem; unlike many special
        /// items it is Reshuffleable and isn't counted in itemCounter.
        /// </summary>
        public void InitNormalGem(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Normal);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Charging);
            item.AddComponent(CId.Magnetic);
            item.AddComponent(CId.TargetableBySpider);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Reshuffleable);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.ColorObjective);

            var attackValue = item.AddComponent<AttackValue>(CId.AttackValue);
            // Attack strength comes from settings.normalDronesAttackValue.
            attackValue.amount = settings.normalDronesAttackValue;

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;

            item.AddComponent(CId.UpdateViewColor);
            AddItemView("Prefabs/Game/Items/NormalGemPrefab");
        }

        /// <summary>
        /// Builds a colored one-hitpoint gem that prevents super gem creation and rain spawning,
        /// carries a SpawnItem component with default values and is counted under "Question".
        /// </summary>
        public void InitQuestionGem(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Question);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Charging);
            item.AddComponent(CId.Magnetic);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.PreventSuperGemCreation);
            item.AddComponent(CId.PreventRainSpawning);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.ColorObjective);
            // SpawnItem is added without configuration here, while InitZombieDrone fills in a
            // custom spawning set.
            item.AddComponent<SpawnItem>(CId.SpawnItem);

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;

            item.AddComponent(CId.UpdateViewColor);

            AddItemView("Prefabs/Game/Items/QuestionPrefab");
            itemCounter.AddItem(ItemTypeId.Question.ToString());
        }

        /// <summary>
        /// Builds a boost view only; _index is left as set by the previous build, which is harmless
        /// because Reset and AddItemView never read it.
        /// </summary>
        public void InitBoostItem(Entity item)
        {
            _item = item;
            Reset();
            AddItemView("Prefabs/Game/Boosts/BoostView");
        }

        /// <summary>
        /// Maps a one-character cover code to its builder; any code not listed falls through the
        /// switch and leaves the entity unchanged, without even a Reset.
        /// </summary>
        public void InitCover(Entity item, string type, int index, bool initFromLevelData)
        {
            switch (type)
            {
                case "#":
                    // Code-created cages use the defaults of 1 hitpoint and empty options unless
                    // initFromLevelData pulls both from the level.
                    InitCagedCover(item, index, initFromLevelData);
                    break;
                case "-":
                    InitNoneItem(item, index, LayerId.Covers);
                    break;
                case "M":
                    InitMagnetCover(item, index);
                    break;
                case "p":
                    InitPortalEntrance(item, index, initFromLevelData);
                    break;
                case "P":
                    InitPortalExit(item, index, initFromLevelData);
                    break;
                case "S":
                    InitSpawnClimberCover(item, index);
                    break;
                case "m":
                    InitMarmaladeCover(item, index, initFromLevelData);
                    break;
                case "C":
                    InitChestCover(item, index, initFromLevelData);
                    break;
                case "@":
                    InitCamouflageCover(item, index);
                    break;
            }
        }
        /// <summary>
        /// Builds an invisible items-style placeholder on the given layer with the Empty type, plus
        /// flags that stop hits and destroys and let climbers and magnets treat it as a target.
        /// </summary>
        public void InitEmptyItem(Entity item, int index, LayerId layerId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Empty);
            item.AddComponent(CId.Empty);
            item.AddComponent(CId.Magnetic);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.DestroyStopping);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.ShotgunCompanionTarget);
            AddBoardPosition(layerId);
        }
        /// <summary>
        /// Maps a one-character field code to its builder; an unlisted code falls through and
        /// leaves the entity untouched.
        /// </summary>
        public void InitField(Entity item, string type, int index, bool initFromLevelData)
        {
            switch (type)
            {
                case "-":
                    InitEmptyField(item, index);
                    break;
                case "O":
                    InitNormalField(item, index);
                    break;
                case "A":
                    InitSpawningField(item, index);
                    break;
                case "a":
                    InitVisibleSpawningField(item, index);
                    break;
                case "X":
                    InitBackgroundField(item, index, initFromLevelData);
                    break;
                case "C":
                    InitCreatorFields(item, index, initFromLevelData);
                    break;
                case "E":
                    InitExitField(item, index);
                    break;
                case "N":
                    InitDroppableSpawningField(item, index);
                    break;
                case "n":
                    InitVisibleDroppableSpawningField(item, index);
                    break;
                case "f":
                    // The warp color is resolved before the call: a level "?" or no level data
                    // gives ColorId.Random.
                    InitWarpField(item, index, GetColorId(index, initFromLevelData));
                    break;
                case ">":
                case "~":
                    // Both ">" and "~" build a conveyor; its direction comes from the fields
                    // options cell or falls back to 7.
                    InitConveyor(item, index, GetDirection(index, initFromLevelData));
                    break;
            }
        }

        /// <summary>
        /// Returns ColorId.Random without level data; otherwise reads the cell's color code on the
        /// "fields" layer, where "?" still gives Random and any other code is looked up as "Color"
        /// plus the code.
        /// </summary>
        ColorId GetColorId(int index, bool initFromLevelData)
        {
            var colorId = ColorId.Random;

            if (initFromLevelData)
            {
                var gridX = board.GetGridX(index);
                // The level grid is addressed with the board's scroll offset added to the row,
                // matching GetStringFromLevel.
                var gridY = board.GetGridY(index) + board.scrollOffset;
                var colorString = level.GetFromLayer("fields", "colors", gridX, gridY);
                var unknownField = colorString == "?";

                // For a cell color code of "2" the lookup name is "Color2"; what ColorId that
                // becomes is decided by colors.
                colorId = unknownField ? ColorId.Random : colors.GetColorId("Color" + colorString);
            }
            return colorId;
        }

        /// <summary>
        /// Returns 7 without level data or when the fields options cell is "?"; otherwise the cell
        /// must hold an integer, since int.Parse throws FormatException on other text.
        /// </summary>
        int GetDirection(int index, bool initFromLevelData)
        {
            var direction = 7;

            if (initFromLevelData)
            {
                var gridX = board.GetGridX(index);
                var gridY = board.GetGridY(index) + board.scrollOffset;
                var optionsString = level.GetFromLayer("fields", "options", gridX, gridY);
                var unknownField = optionsString == "?";

                // Example: options "3" gives direction 3, options "?" gives 7.
                direction = (unknownField) ? 7 : int.Parse(optionsString);
            }

            return direction;
        }

        /// <summary>
        /// Builds a None placeholder on the given layer, used for the "-" cover and tutorial codes;
        /// it has no screen position or view.
        /// </summary>
        public void InitNoneItem(Entity item, int index, LayerId layerId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.None);
            item.AddComponent(CId.None);
            AddBoardPosition(layerId);
        }
        /// <summary>
        /// Maps tutorial codes "O", "X" and "-" to their builders; other codes leave the entity
        /// unchanged.
        /// </summary>
        public void InitTutorial(Entity item, string type, int index)
        {
            switch (type)
            {
                case "O":
                    InitTutorialCover(item, index);
                    break;
                case "X":
                    InitTutorialBlocker(item, index);
                    break;
                case "-":
                    InitNoneItem(item, index, LayerId.Covers);
                    break;
            }
        }

        #region helpers

        /// <summary>
        /// Uses EnsureComponent, so calling it again on the same entity replaces the type id
        /// instead of failing or duplicating; InitConveyorBlocker relies on this.
        /// </summary>
        protected void AddItemType(ItemTypeId type)
        {
            _item.EnsureComponent<ItemType>(CId.ItemType).id = type;
        }

        /// <summary>
        /// Uses AddComponent, so each build adds Hitpoints once; initializers call either this or
        /// AddHitpointsFromLevel, never both.
        /// </summary>
        protected void AddHitpoints(int amount)
        {
            var hitpoints = _item.AddComponent<Hitpoints>(CId.Hitpoints);
            hitpoints.amount = amount;
        }

        /// <summary>
        /// Reads the integer "hitpoints" field of the current cell on the given layer, adds it as
        /// the Hitpoints component and returns it so the caller can pass it on to
        /// InitializeHitpointsView.
        /// </summary>
        protected int AddHitpointsFromLevel(LayerId layerId)
        {
            var hitpoints = GetIntFromLevel(layerId, "hitpoints", _index);
            AddHitpoints(hitpoints);
            return hitpoints;
        }

        /// <summary>
        /// Records which layer and board index the entity occupies; the index is the one stored in
        /// _index by the calling Init method.
        /// </summary>
        protected void AddBoardPosition(LayerId layerId)
        {
            var boardPosition = _item.AddComponent<BoardPosition>(CId.BoardPosition);
            boardPosition.layerId = layerId;
            boardPosition.index = _index;
        }

        /// <summary>
        /// Screen x depends on the grid column only, while screen y is computed from both row and
        /// column; UpdateScreenPosition is added alongside so the new position is applied.
        /// </summary>
        protected void AddScreenPosition()
        {
            var screenPosition = _item.AddComponent<ScreenPosition>(CId.ScreenPosition);
            screenPosition.x = board.GetScreenX(board.GetGridX(_index));
            screenPosition.y = board.GetScreenY(board.GetGridY(_index), board.GetGridX(_index));
            _item.AddComponent(CId.UpdateScreenPosition);
        }

        /// <summary>
        /// EnsureComponent keeps one BoardItemLayer per entity, so a second call overwrites sprite,
        /// layer, color and culling layer rather than adding a layer.
        /// </summary>
        protected void AddLayer(string spriteId, LayerId layerId, int cullingLayer = 0, Alsanor.Utils.Math.Vector4<float> color = null)
        {
            var layer = _item.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
            layer.id = layerId;
            layer.spriteId = spriteId;
            layer.color = color;
            layer.cullingLayer = cullingLayer;
            _item.EnsureComponent(CId.UpdateLayer);
        }

        /// <summary>
        /// The product is truncated to int: amount 25 with factor 1.5 gives 37.5, stored as 37.
        /// </summary>
        protected void AddScoreValue(int amount, float factor = 1f)
        {
            _item.AddComponent<ScoringValue>(CId.ScoringValue).amount = (int)(amount * factor);
        }

        /// <summary>
        /// Sets the prefab path and adds AddItemView; without a prefabId argument the static board
        /// item prefab is used.
        /// </summary>
        protected void AddItemView(string prefabId = "Prefabs/Game/Items/StaticBoardItem")
        {
            var view = _item.AddComponent<ViewComponent>(CId.ViewComponent);
            view.prefabId = prefabId;
            _item.AddComponent(CId.AddItemView);
        }

        /// <summary>
        /// Queues an Idle event through EnsureComponent, so it joins any events already queued on
        /// the entity.
        /// </summary>
        protected void RunIdleAnimation()
        {
            var events = _item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var idle = new ItemEvents.Event { id = ItemEventId.Idle };
            events.events.Add(idle);
        }

        /// <summary>
        /// Sends the same value as current and starting hitpoints, so the view starts at full
        /// health for the chosen count.
        /// </summary>
        protected void InitializeHitpointsView(int hitpoints)
        {
            var options = new Dictionary<string, object>
            {
                { "hitpoints", hitpoints },
                { "hitpointsStart", hitpoints }
            };
            var events = _item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var hitpointsChanged = new ItemEvents.Event { id = ItemEventId.HitpointsChanged, options = options };
            events.events.Add(hitpointsChanged);
        }

        /// <summary>
        /// Converts the board index to level coordinates: for an index on grid row 2 with
        /// scrollOffset 5 the value is read from level row 7 in the same column.
        /// </summary>
        protected string GetStringFromLevel(LayerId layerId, string typeId, int index)
        {
            var layerName = layerMap.Get(layerId);
            var gridX = board.GetGridX(index);
            var gridY = board.GetGridY(index) + board.scrollOffset;
            return level.GetFromLayer(layerName, typeId, gridX, gridY);
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string and throws FormatException for non-numeric
        /// text, so a hitpoints or count cell must hold an integer.
        /// </summary>
        protected int GetIntFromLevel(LayerId layerId, string typeId, int index)
        {
            var value = GetStringFromLevel(layerId, typeId, index);
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Public so callers can clear an entity outside an Init method. The view is removed before
        /// RemoveAllComponents because the ViewComponent holding the view reference is deleted by
        /// that call.
        /// </summary>
        public void Reset(Entity item)
        {
            if (hint.hintedItems.Contains(item))
            {
                hint.hintedItems.Remove(item);
            }
            if (item.HasComponent(CId.ViewComponent))
            {
                var view = item.GetComponent<ViewComponent>(CId.ViewComponent);
                // An entity can carry a ViewComponent whose view hasn't been created yet, so only
                // an existing view is removed.
                if (view.view != null)
                {
                    view.view.Remove();
                }
            }
            item.RemoveAllComponents();
        }

        /// <summary>
        /// Clears the entity stored in _item, so _item must already be set by the calling Init
        /// method.
        /// </summary>
        protected void Reset()
        {
            Reset(_item);
        }

        /// <summary>
        /// The component id chooses when the sound plays, such as on layer hit, on destroy or on
        /// droppable exit, and the audio id chooses which sound.
        /// </summary>
        protected void AddSound(int componentId, AudioId audioId)
        {
            _item.AddComponent<PlaySound>(componentId).audioId = audioId;
        }

        /// <summary>
        /// Color used for this item's score display; this file passes orange, purple or white
        /// depending on item kind.
        /// </summary>
        protected void AddScoreColor(Color color)
        {
            _item.AddComponent<ScoreColor>(CId.ScoreColor).color = color;
        }

        /// <summary>
        /// Same rule as GetColorId but for any layer and through layerMap: "?" gives
        /// ColorId.Random, any other code becomes a "Color" plus code lookup.
        /// </summary>
        ColorId GetColorIdFromLevel(LayerId layer, int index)
        {
            var colorString = GetStringFromLevel(layer, "colors", index);
            return colorString == "?" ? ColorId.Random : colors.GetColorId("Color" + colorString);
        }

        #endregion

        /// <summary>
        /// Builds a one-hitpoint camouflage-colored key that unlocks, is shielded from companion
        /// color and ink targeting, and is counted under "CamouflageKey".
        /// </summary>
        public void InitCamouflageKeyItem(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.CamouflageKey);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Charging);
            item.AddComponent(CId.Magnetic);
            item.AddComponent(CId.TargetableBySpider);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Unlocking);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.PreventInkCompanionTargeting);
            item.AddComponent(CId.PreventCompanionColor);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.PreventColorChanging);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ColorObjective);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.ConverterMaterial);

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            // Fixed to the Camouflage color; PreventColorChanging and PreventCompanionColor above
            // keep that color in place.
            itemColor.id = ColorId.Camouflage;

            AddItemView("Prefabs/Game/Items/CamouflageKeyPrefab");
            itemCounter.AddItem(ItemTypeId.CamouflageKey.ToString());
        }

        /// <summary>
        /// Builds a converter window whose product list comes from the items-layer options cell,
        /// with "?" meaning a weighted choice among three products.
        /// </summary>
        public void InitConverter(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Converter);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Window);
            item.AddComponent(CId.UselessForHailstorm);
            item.AddComponent(CId.PreventNibblonianMove);

            var productType = GetStringFromLevel(LayerId.Items, "options", _index);
            var converter = item.AddComponent<Converter>(CId.Converter);
            // For "?" the three product codes are paired by position with the bullet, bomb and
            // rainbow weights from settings; any other value becomes the single product with
            // weight 100.
            if (productType == "?")
            {
                converter.products = new List<string> { "s", "b", "r" };
                converter.productWeights = new List<int>
                {
                    settings.converterBulletWeight,
                    settings.converterBombWeight,
                    settings.converterRainbowWeight
                };
            }
            else
            {
                converter.products = new List<string> { productType };
                converter.productWeights = new List<int> { 100 };
            }

            AddItemView("Prefabs/Game/Items/ConverterPrefab");

            var events = new ItemEvents.Event { id = ItemEventId.Update };
            // The view receives the raw options string, "?" included, not the resolved product
            // list.
            events.options["type"] = productType;
            item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(events);
        }

        #region Key

        /// <summary>
        /// Builds a one-hitpoint colored key that unlocks, resists color changes and is counted per
        /// color.
        /// </summary>
        public void InitKeyItem(Entity item, int index, ColorId colorId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Key);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreItem);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Charging);
            item.AddComponent(CId.Magnetic);
            item.AddComponent(CId.TargetableBySpider);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Unlocking);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.PreventColorChanging);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ColorObjective);

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            itemColor.id = colorId;

            item.AddComponent(CId.UpdateViewColor);
            AddItemView("Prefabs/Game/Items/KeyPrefab");
            // The enum is formatted by name and the color by its integer value, so a key whose
            // color value is 2 counts under "Key_2", separately from other colors.
            itemCounter.AddItem(string.Format("{0}_{1}", ItemTypeId.Key, (int)colorId));
        }

        #endregion

        #region Dirt

        /// <summary>
        /// Builds a movable, swappable dirt item with layer scoring; hitpoints come from the items
        /// layer or the argument, and it is counted under "Dirt".
        /// </summary>
        public void InitDirtGem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Dirt);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.TargetableBySpider);
            item.AddComponent(CId.ConverterMaterial);

            if (initFromLevelData)
            {
                hitpoints = AddHitpointsFromLevel(LayerId.Items);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            InitializeHitpointsView(hitpoints);
            AddScoreColor(FuturamaColor.ORANGE);
            AddItemView("Prefabs/Game/Items/DirtPrefab");
            itemCounter.AddItem(ItemTypeId.Dirt.ToString());
            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveDirt);
        }

        #endregion

        #region Drop

        /// <summary>
        /// Builds a droppable, slipping item of the given type scored at
        /// settings.scoreObjectiveLayer, with a sprite chosen from the type and a counter entry
        /// under the type name.
        /// </summary>
        public void InitDroppingItem(Entity item, int index, ItemTypeId typeId)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(typeId);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddScoreValue(settings.scoreObjectiveLayer);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Droppable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Slipping);
            item.AddComponent(CId.Climbable);
            AddItemView("Prefabs/Game/Items/DroppingItemPrefab");
            AddSound(CId.PlaySoundAtDroppableExit, AudioId.CollectDropping);

            var events = new ItemEvents.Event { id = ItemEventId.UpdateSprite };
            // GetSpriteId gives 0, 1 or 2 for Drop1, Drop2 or Drop3 and 0 for any other type.
            events.options["value"] = GetSpriteId(typeId);
            item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(events);
            itemCounter.AddItem(typeId.ToString());
        }

        /// <summary>
        /// Maps Drop1, Drop2 and Drop3 to "!", "|" and ":"; any other type also gives "!".
        /// </summary>
        string GetSerialization(ItemTypeId id)
        {
            switch (id)
            {
                case ItemTypeId.Drop1: return "!";
                case ItemTypeId.Drop2: return "|";
                case ItemTypeId.Drop3: return ":";
            }
            return "!";
        }

        /// <summary>
        /// Any type other than Drop2 or Drop3 shares sprite 0 with Drop1.
        /// </summary>
        int GetSpriteId(ItemTypeId id)
        {
            switch (id)
            {
                case ItemTypeId.Drop1: return 0;
                case ItemTypeId.Drop2: return 1;
                case ItemTypeId.Drop3: return 2;
            }
            return 0;
        }

        #endregion

        #region LayeredItem

        /// <summary>
        /// Builds a blocking layered wall that also blocks shots and explosions; like
        /// InitLayeredItem it skips Reset(), so it expects an entity with no components yet.
        /// </summary>
        public void InitIronWall(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            _item = item;
            _index = index;
            AddItemType(ItemTypeId.IronWall);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.BlockShootingAndExplosions);

            AddScoreColor(FuturamaColor.ORANGE);

            if (initFromLevelData)
            {
                // With level data the items-layer hitpoints field replaces the argument.
                hitpoints = AddHitpointsFromLevel(LayerId.Items);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            InitializeHitpointsView(hitpoints);
            AddItemView("Prefabs/Game/Items/IronWallPrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveLayered);
        }

        /// <summary>
        /// Same setup as InitIronWall without BlockShootingAndExplosions and with its own prefab;
        /// it also skips Reset().
        /// </summary>
        public void InitLayeredItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            _item = item;
            _index = index;
            AddItemType(ItemTypeId.Layered);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);

            AddScoreColor(FuturamaColor.ORANGE);

            if (initFromLevelData)
            {
                hitpoints = AddHitpointsFromLevel(LayerId.Items);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            InitializeHitpointsView(hitpoints);
            AddItemView("Prefabs/Game/Items/FishcanPrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveLayered);
        }

        #endregion

        #region Viral

        /// <summary>
        /// Builds a blocking, slippery viral source with Viral and Factory components and no
        /// hitpoints.
        /// </summary>
        public void InitViralFactoryItem(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.ViralFactory);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            item.AddComponent(CId.Viral);
            item.AddComponent(CId.Factory);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            AddItemView("Prefabs/Game/Items/ViralFactoryPrefab");
        }

        /// <summary>
        /// Builds a blocking viral item with layer scoring that can be hit by neighbors; hitpoints
        /// come from the items layer or the argument and are set before the other components are
        /// added.
        /// </summary>
        public void InitViralItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Viral);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            if (initFromLevelData)
            {
                hitpoints = AddHitpointsFromLevel(LayerId.Items);
            }
            else
            {
                AddHitpoints(hitpoints);
            }
            InitializeHitpointsView(hitpoints);

            AddScoreColor(FuturamaColor.ORANGE);

            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.LayerScoring);
            item.AddComponent(CId.Viral);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.TargetableBySpider);
            AddItemView("Prefabs/Game/Items/ViralItemPrefab");
            AddSound(CId.PlaySoundAtLayerHit, AudioId.HitViral);
            AddSound(CId.PlaySoundOnDestroy, AudioId.RemoveViral);
        }

        #endregion

        #region Portal

        /// <summary>
        /// Builds a portal entrance cover whose Connection id comes from the options cell when
        /// initFromLevelData is true, otherwise from option.
        /// </summary>
        public void InitPortalEntrance(Entity item, int index, bool initFromLevelData, string option = "")
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.PortalEntrance);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.PortalEntrance);
            if (initFromLevelData)
            {
                option = GetStringFromLevel(LayerId.Covers, "options", _index);
            }
            // The connection id is the string shared between an entrance and an exit; with level
            // data the argument is ignored.
            _item.AddComponent<Connection>(CId.Connection).id = option;
            var prefab = "Prefabs/Game/Items/PortalEntrancePrefab";
            AddItemView(prefab);
        }

        /// <summary>
        /// Mirror of InitPortalEntrance with the PortalExit component and prefab; the same
        /// Connection id rule applies.
        /// </summary>
        public void InitPortalExit(Entity item, int index, bool initFromLevelData, string option = "")
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.PortalExit);
            AddBoardPosition(LayerId.Covers);
            AddScreenPosition();
            item.AddComponent(CId.PortalExit);
            if (initFromLevelData)
            {
                option = GetStringFromLevel(LayerId.Covers, "options", _index);
            }
            _item.AddComponent<Connection>(CId.Connection).id = option;
            var prefab = "Prefabs/Game/Items/PortalExitPrefab";
            AddItemView(prefab);
        }

        #endregion

        #region DynamicItem

        /// <summary>
        /// Builds a bomb whose explosion count comes from round.bombExplosions and whose all-layer
        /// setting comes from settings; it has no Hitpoints component.
        /// </summary>
        public void InitBomb(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Bomb);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddScoreValue(settings.scoreBomb);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.AutoMerging);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.PreventNibblonianMove);

            var exploding = item.AddComponent<Exploding>(CId.Exploding);
            exploding.radius = 1;
            // This amount is read from the round, whereas InitDoubleBomb reads
            // settings.bombExplosions.
            exploding.amount = round.bombExplosions;
            exploding.destroyAllLayers = settings.bombDestroysAllLayers;

            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            // The Idle event is queued before the view is requested, so the view finds it among
            // the events.
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/BombPrefab");
        }

        /// <summary>
        /// Builds a one-hitpoint bullet super drone with BulletShooting and the shared super drone
        /// flags.
        /// </summary>
        public void InitBullet(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Bullet);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreBullet);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.AutoMerging);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.BulletShooting);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/BulletPrefab");
        }

        /// <summary>
        /// Builds a one-hitpoint rainbow super drone that uses ColorSolving when activated.
        /// </summary>
        public void InitRainbow(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.Rainbow);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreRainbow);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.AutoMerging);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ColorSolving);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/RainbowPrefab");
        }

        /// <summary>
        /// NextInt(0, 3) gives 0, 1 or 2 with an exclusive upper bound, so bomb, bullet and
        /// rainbow can all come up.
        /// </summary>
        public void InitRandomSuperdrone(Entity item, int index)
        {
            // The drawn value picks InitBomb, InitBullet or InitRainbow; each of those performs
            // its own Reset.
            int randomSuperdrone = SeededRandom.NextInt(0, 3);
            switch (randomSuperdrone)
            {
                case 0:
                    InitBomb(item, index);
                    break;
                case 1:
                    InitBullet(item, index);
                    break;
                case 2:
                    InitRainbow(item, index);
                    break;
            }
        }

        #endregion

        #region Tutorial

        /// <summary>
        /// Builds an input-blocking tutorial entry with no view.
        /// </summary>
        public void InitTutorialBlocker(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.TutorialBlocker);
            AddBoardPosition(LayerId.Tutorial);
            AddScreenPosition();
            item.AddComponent(CId.InputBlocking);
        }

        /// <summary>
        /// Builds an input-blocking tutorial overlay at 70 percent opacity that reaches that
        /// opacity over half a second.
        /// </summary>
        public void InitTutorialCover(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.TutorialCover);
            AddBoardPosition(LayerId.Tutorial);
            AddScreenPosition();
            item.AddComponent(CId.InputBlocking);

            AddItemView("Prefabs/Game/Items/TutorialCoverPrefab");
            var op = item.AddComponent<Opacity>(CId.Opacity);

            op.alpha = 0.7f;
            op.tweenTime = 0.5f;

            // EnsureComponent avoids a duplicate UpdateOpacity when the entity already has one.
            item.EnsureComponent(CId.UpdateOpacity);
        }

        #endregion

        #region SuperDrones

        /// <summary>
        /// Builds a combined super drone scored at the sum of bomb and bullet scores times the
        /// ultra modifier.
        /// </summary>
        public void InitBulletBomb(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.BulletBomb);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            // Example: scoreBomb 50, scoreBullet 40 and a modifier of 1.5 give (90 * 1.5) = 135.
            AddScoreValue((settings.scoreBomb + settings.scoreBullet), settings.scoreUltraModifier);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.BombShooting);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/BulletBombPrefab");
        }

        /// <summary>
        /// Builds a star-shooting super drone scored at twice the bomb score times the ultra
        /// modifier.
        /// </summary>
        public void InitBulletStar(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.BulletStar);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.StarShooting);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/BulletStarPrefab");
        }

        /// <summary>
        /// Builds a radius-2 bomb scored at twice the bomb score times the ultra modifier; its
        /// explosion count comes from settings rather than the round.
        /// </summary>
        public void InitDoubleBomb(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.DoubleBomb);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddScoreValue((settings.scoreBomb * 2), settings.scoreUltraModifier);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            var exploding = item.AddComponent<Exploding>(CId.Exploding);
            exploding.radius = 2;
            exploding.amount = settings.bombExplosions;
            exploding.destroyAllLayers = settings.bombDestroysAllLayers;
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/DoubleBombPrefab");
        }

        /// <summary>
        /// Builds a color-sweeping super drone scored at twice the rainbow score times the ultra
        /// modifier.
        /// </summary>
        public void InitDoubleRainbow(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.DoubleRainbow);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue((settings.scoreRainbow * 2), settings.scoreUltraModifier);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ColorSweeping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/DoubleRainbowPrefab");
        }

        /// <summary>
        /// Builds a color-exploding super drone scored at the bomb plus rainbow score times the
        /// ultra modifier.
        /// </summary>
        public void InitRainBomb(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.RainBomb);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue((settings.scoreBomb + settings.scoreRainbow), settings.scoreUltraModifier);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ColorExploding);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/RainbowBombPrefab");
        }

        /// <summary>
        /// Builds a color-shooting super drone scored at the rainbow plus bullet score times the
        /// ultra modifier.
        /// </summary>
        public void InitRainBullet(Entity item, int index)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.RainBullet);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            AddScoreValue((settings.scoreRainbow + settings.scoreBullet), settings.scoreUltraModifier);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Activatable);
            item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
            item.AddComponent(CId.DissolveAfterActivation);
            item.AddComponent(CId.ColorShooting);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.AvoidedBySpawningClimber);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.PreventNibblonianMove);
            item.AddComponent(CId.PreventVendingMachineTargeting);
            AddScoreColor(FuturamaColor.PURPLE);
            RunIdleAnimation();
            AddItemView("Prefabs/Game/Items/RainbowBulletPrefab");
        }

        #endregion

        #region Zombie

        /// <summary>
        /// Builds a one-hitpoint drone shown in the Zombie color that carries a spawn rule
        /// producing a normal item in the passed color; scored at settings.scoreObjectiveLayer and
        /// counted under "ZombieDrone".
        /// </summary>
        public void InitZombieDrone(Entity item, int index, ColorId color)
        {
            _item = item;
            _index = index;
            Reset();
            AddItemType(ItemTypeId.ZombieDrone);
            AddScoreValue(settings.scoreObjectiveLayer);
            AddBoardPosition(LayerId.Items);
            AddScreenPosition();
            AddHitpoints(1);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.HitStopping);
            item.AddComponent(CId.Climbable);
            item.AddComponent(CId.AlternativeHailstormTarget);
            item.AddComponent(CId.EatableBySnake);
            item.AddComponent(CId.EatableByNibblonian);
            item.AddComponent(CId.Infectable);
            item.AddComponent(CId.TargetableBySpider);
            item.AddComponent(CId.TargetableByCompanion);
            item.AddComponent(CId.FlyOffScreenOnLevelFinished);
            item.AddComponent(CId.ColorSolvingTarget);
            item.AddComponent(CId.PreventCompanionColor);
            item.AddComponent(CId.ShotgunCompanionTarget);
            item.AddComponent(CId.ConverterMaterial);
            item.AddComponent(CId.Reshuffleable);

            var spawningItem = item.AddComponent<SpawnItem>(CId.SpawnItem);
            // A single entry with probability 100 and accumulated probability 100, so whenever
            // this set is used it always picks a one-hitpoint normal item of the given color.
            spawningItem.customSpawningSet = new List<SpawningItem>()
            {
                new SpawningItem
                {
                    type = SpawningItemType.Normal,
                    probability = 100,
                    hitpoints = 1,
                    configItemType = SpawningItem.itemTypes[SpawningItemType.Normal],
                    color = color,
                    accumulatedProbability = 100
                }
            };

            var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
            // The entity's own ItemColor is Zombie, while the passed color is used only in the
            // spawn rule and the view's UpdateColor event.
            itemColor.id = ColorId.Zombie;
            AddScoreColor(FuturamaColor.WHITE);
            AddItemView("Prefabs/Game/Items/ZombieDronePrefab");
            itemCounter.AddItem(ItemTypeId.ZombieDrone.ToString());

            var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            // The view is told the passed color, not ColorId.Zombie, so the visible tint matches
            // what the drone will spawn.
            events.events.Add(new ItemEvents.Event { id = ItemEventId.UpdateColor, options = new Dictionary<string, object>
            {
                { "color", color }
            }});

            AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveZombie);
        }

        #endregion
    }
}
