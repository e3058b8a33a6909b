/*
 * Turns a type string into an initialized board item. Execute matches the injected type against
 * the ItemConfig constants and hands the entity and its board index, plus a colour, direction or
 * hitpoints for some types, to the matching IItemFactory method. When options.initFromLevelData is
 * set, colour and direction come from the level's items layer at the cell that index maps to.
 * Otherwise the values carried in InitItemOptionsVO are used. An unrecognized type only logs a
 * warning.
 */
using strange.extensions.command.impl;
using Alsanor.Utils;
using Entitas;
using System;

namespace Alsanor.Futurama
{
    public class InitItem : Command
    {
        [Inject] public Entity item { get; set; }
        [Inject] public string type { get; set; }
        [Inject] public int index { get; set; }
        /// <summary>
        /// options supplies the fallback colour and hitpoints, and its initFromLevelData flag
        /// decides whether GetColorId and GetDirection read the level at all.
        /// </summary>
        [Inject] public InitItemOptionsVO options { get; set; }
        [Inject] public IBoard board { get; set; }
        [Inject] public ILevel level { get; set; }
        [Inject] public IColors colors { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public IItemFactory itemFactory { get; set;}
        [Inject] public IBossBattle bossBattle { get; set; }

        public override void Execute()
        {
            // Stays None for types that take no colour; only the colour-carrying cases overwrite
            // it before passing it to the factory.
            ColorId colorId = ColorId.None;
            // Only the cannon-gem case sets a direction; every other case leaves this at 0 and
            // never uses it.
            int direction = 0;

            // Matching is exact, case-sensitive string equality against the ItemConfig constants,
            // so any other spelling in level data falls through to the warning.
            switch (type) {
                case ItemConfig.normalGemType:
                    // Gives the level colour when initFromLevelData is set, otherwise
                    // options.colorId, which is Random unless the caller changed it.
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitNormalGem(item, index, colorId);
                    break;
                case ItemConfig.windowGemType:
                    itemFactory.InitWindowGem(item, index);
                    break;
                case ItemConfig.invisibleWindowGemType:
                    itemFactory.InitInvisibleWindowGem(item, index);
                    break;
                case ItemConfig.blockingGemType:
                    itemFactory.InitBlockingGem(item, index);
                    break;
                case ItemConfig.ironBlockingGemType:
                    itemFactory.InitIronBlockingGem(item, index);
                    break;
                case ItemConfig.glueType:
                    itemFactory.InitGlue(item, index);
                    break;
                case ItemConfig.wallType:
                    // Walls, iron walls, dirt gems and viral items receive initFromLevelData and
                    // options.hitpoints unchanged; hitpoints is -1 unless the caller set it.
                    itemFactory.InitLayeredItem(item, index, options.initFromLevelData, options.hitpoints);
                    break;
                case ItemConfig.ironWallType:
                    itemFactory.InitIronWall(item, index, options.initFromLevelData, options.hitpoints);
                    break;
                case ItemConfig.dirtGemType:
                    itemFactory.InitDirtGem(item, index, options.initFromLevelData, options.hitpoints);
                    break;
                // The three drop types share one factory method and differ only in the ItemTypeId
                // passed.
                case ItemConfig.dropTypeOne:
                    itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop1);
                    break;
                case ItemConfig.dropTypeTwo:
                    itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop2);
                    break;
                case ItemConfig.dropTypeThree:
                    itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop3);
                    break;
                case ItemConfig.viralItemType:
                    itemFactory.InitViralItem(item, index, options.initFromLevelData, options.hitpoints);
                    break;
                case ItemConfig.viralFactoryType:
                    itemFactory.InitViralFactoryItem(item, index);
                    break;
                case ItemConfig.emptyType:
                    itemFactory.InitEmptyItem(item, index, LayerId.Items);
                    break;
                case ItemConfig.bombType:
                    itemFactory.InitBomb(item, index);
                    break;
                case ItemConfig.bulletType:
                    itemFactory.InitBullet(item, index);
                    break;
                case ItemConfig.directionGemType:
                    itemFactory.InitRainbow(item, index);
                    break;
                case ItemConfig.rainBombType:
                    itemFactory.InitRainBomb(item, index);
                    break;
                case ItemConfig.rainBulletType:
                    itemFactory.InitRainBullet(item, index);
                    break;
                case ItemConfig.bulletStarType:
                    itemFactory.InitBulletStar(item, index);
                    break;
                case ItemConfig.bulletBombType:
                    itemFactory.InitBulletBomb(item, index);
                    break;
                case ItemConfig.doubleBombType:
                    itemFactory.InitDoubleBomb(item, index);
                    break;
                case ItemConfig.doubleRainbowType:
                    itemFactory.InitDoubleRainbow(item, index);
                    break;
                case ItemConfig.climberType:
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitClimber(item, index, colorId);
                    break;
                case ItemConfig.wheelType:
                    // The wheel passes the constant 6 where the other layered types pass
                    // options.hitpoints, so a caller's hitpoints value is ignored here.
                    itemFactory.InitWheel(item, index, options.initFromLevelData, 6);
                    break;
                case ItemConfig.snakeType:
                    itemFactory.InitSnake(item, index);
                    break;
                case ItemConfig.cannonTypeX:
                    // Both cannon types use the same factory call and are told apart only by the
                    // flag: true for X, false for Y.
                    itemFactory.InitCannon(item, index, true);
                    break;
                case ItemConfig.cannonTypeY:
                    itemFactory.InitCannon(item, index, false);
                    break;
                case ItemConfig.cannonGemType:
                    colorId = GetColorId(options.colorId);
                    // Cannon gems read their colour from the "colors" layer and their direction
                    // from the "options" layer, as cannons do.
                    direction = GetDirection();
                    itemFactory.InitCannonGem(item, index, colorId, direction);
                    break;
                case ItemConfig.questionGemType:
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitQuestionGem(item, index, colorId);
                    break;
                case ItemConfig.keyItemType:
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitKeyItem(item, index, colorId);
                    break;
                case ItemConfig.attackDrone:
                    itemFactory.InitAttackDrone(item, index);
                    break;
                case ItemConfig.converterType:
                    itemFactory.InitConverter(item, index);
                    break;
                case ItemConfig.conveyorBlockerType:
                    itemFactory.InitConveyorBlocker(item, index);
                    break;
                case ItemConfig.zombieDroneType:
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitZombieDrone(item, index, colorId);
                    break;
                case ItemConfig.bombDroneType:
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitBombDrone(item, index, colorId);
                    break;
                case ItemConfig.vendingMachineType:
                    colorId = GetColorId(options.colorId);
                    itemFactory.InitVendingMachine(item, index, colorId);
                    break;
                case ItemConfig.randomSuperDrone:
                    itemFactory.InitRandomSuperdrone(item, index);
                    break;
                case ItemConfig.camouflageKeyItem:
                    itemFactory.InitCamouflageKeyItem(item, index);
                    break;
                // An unknown type changes nothing on the entity, so it keeps whatever components
                // it had before this command ran.
                default:
                    Log.WarningFormat("[INIT ITEM] UNKOWN ITEM TYPE {0}", type);
                    break;
            }
        }

        /// <summary>
        /// Returns defaultColor untouched unless the item comes from level data. In that case the
        /// cell's entry in the items layer's colors grid decides: "?" gives ColorId.Random, and any
        /// other entry is prefixed with "Color" and looked up, so an entry of "2" is resolved as
        /// "Color2".
        /// </summary>
        private ColorId GetColorId(ColorId defaultColor)
        {
            ColorId colorId = defaultColor;

            if (options.initFromLevelData) {
                int x = board.GetGridX(index);
                // Board rows map to level rows by adding scrollOffset; board row 3 with
                // scrollOffset 10 reads level row 13.
                int y = board.GetGridY(index) + board.scrollOffset;
                string color = level.GetFromLayer("items", "colors", x, y);
                bool isRandom = color == "?";
                colorId = isRandom ? ColorId.Random : colors.GetColorId("Color" + color);
            } 

            return colorId;
        }

        /// <summary>
        /// Uses the same cell lookup as GetColorId but in the options grid. It returns 7 both when
        /// level data is not used and for a "?" entry, and parses any other entry as an integer.
        /// </summary>
        private int GetDirection()
        {
            int direction = 7;

            if (options.initFromLevelData) {
                int x = board.GetGridX(index);
                int y = board.GetGridY(index) + board.scrollOffset;
                string entry = level.GetFromLayer("items", "options", x, y);
                bool isRandom = entry == "?";
                // int.Parse throws on a non-numeric entry, so cannon-gem cells must hold a number
                // or "?" in their options.
                direction = isRandom ? 7 : int.Parse(entry);
            }

            return direction;
        }
    }
}
