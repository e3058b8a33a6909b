/*
 * Gives each of 162 ids a distinct int, numbered 0 to 161 in the order the fields are written.
 * Every readonly field reads and then increments the shared count during static initialization. C#
 * runs static field initializers in text order, so None gets 0, Activated gets 1, and so on, and
 * count is left at 162, one past the last id. The values are fixed once the type is initialized,
 * but they depend only on position, so reordering, inserting or removing a field renumbers every
 * field below it.
 */
namespace Alsanor.Futurama
{
    /// <summary>
    /// The ids are static readonly rather than const because their values come from count++ at run
    /// time. As a result they cannot serve as case labels in a switch statement or as attribute
    /// arguments; callers must compare them with if, or use them as indexes or keys.
    /// </summary>
    public static class CId
    {
        /// <summary>
        /// Must stay above all the ids, because its initializer sets it to 0 before the first id
        /// reads it. If it were moved below them, the ids would still get 0 to 161 from the default
        /// value, but this initializer would then reset count to 0 and lose the total. It is public
        /// and not readonly; writing to it later leaves the ids unchanged but makes it stop
        /// matching their number.
        /// </summary>
        static public int count = 0;

        /// <summary>
        /// None takes 0, the default value of an int, so an int field that was never assigned an id
        /// compares equal to None.
        /// </summary>
        static public readonly int None = count++;

        static public readonly int Activated = count++;

        static public readonly int Activatable = count++;

        static public readonly int ActivateOnceOnHit = count++;

        static public readonly int ActivateOnDeath = count++;

        static public readonly int ToActivateOnceOnHit = count++;

        static public readonly int AddItemView = count++;

        static public readonly int AdjustRefilledColor = count++;

        static public readonly int AlternativeHailstormTarget = count++;

        static public readonly int AlwaysSwappable = count++;

        static public readonly int AttackValue = count++;

        static public readonly int AutoMerging = count++;

        static public readonly int Blocking = count++;

        static public readonly int Spawning = count++;

        static public readonly int BoardItemLayer = count++;

        static public readonly int BoardPosition = count++;

        static public readonly int Borders = count++;

        static public readonly int BombShooting = count++;

        static public readonly int Bounce = count++;

        static public readonly int BlockShootingAndExplosions = count++;

        static public readonly int BulletBombing = count++;

        static public readonly int BulletShooting = count++;

        static public readonly int CannonShooting = count++;

        static public readonly int Charging = count++;

        static public readonly int Charge = count++;

        static public readonly int CollateralDelay = count++;

        static public readonly int CollectDamage = count++;

        static public readonly int ColorCombo = count++;

        static public readonly int ColorExploding = count++;

        static public readonly int ColorObjective = count++;

        static public readonly int ColorShooting = count++;

        static public readonly int ColorSolving = count++;

        static public readonly int ColorSolvingTarget = count++;

        static public readonly int ColorSweeping = count++;

        static public readonly int Connection = count++;

        static public readonly int CreatingSuperGem = count++;

        static public readonly int Creator = count++;

        static public readonly int Damage = count++;

        static public readonly int DelayedAddItemView = count++;

        static public readonly int DelayedMerging = count++;

        static public readonly int DelayFinishingPhase = count++;

        static public readonly int Destroyed = count++;

        static public readonly int DestroyStopping = count++;

        static public readonly int DissolveAfterActivation = count++;

        static public readonly int Dissolvable = count++;

        static public readonly int Droppable = count++;

        static public readonly int DroppableSpawning = count++;

        static public readonly int EatableBySnake = count++;

        /// <summary>
        /// Empty is 48, not 0; the zero id is None, so a test for None does not match Empty.
        /// </summary>
        static public readonly int Empty = count++;

        static public readonly int Enter = count++;

        static public readonly int Exit = count++;

        static public readonly int Exploding = count++;

        static public readonly int Factory = count++;

        static public readonly int FlyOffScreenOnLevelFinished = count++;

        static public readonly int HandOverSubView = count++;

        static public readonly int Hitpoints = count++;

        static public readonly int HitStopping = count++;

        static public readonly int HittableByNeighbor = count++;

        static public readonly int Infectable = count++;

        static public readonly int InputBlocking = count++;

        static public readonly int Invisible = count++;

        static public readonly int ItemColor = count++;

        static public readonly int ItemEventsBaseDelay = count++;

        /// <summary>
        /// ScoreColor gets 63, between ItemEventsBaseDelay (62) and ItemType (64). The list is not
        /// in alphabetical order, so an id's value cannot be worked out from its name, only by
        /// counting its position.
        /// </summary>
        static public readonly int ScoreColor = count++;

        static public readonly int ItemType = count++;

        static public readonly int ItemEvents = count++;

        static public readonly int LayerScoring = count++;

        static public readonly int Magnet = count++;

        static public readonly int Magnetic = count++;

        static public readonly int MatchBlocking = count++;

        static public readonly int Movable = count++;

        static public readonly int MovePath = count++;

        static public readonly int Moving = count++;

        static public readonly int MovingQueue = count++;

        static public readonly int NeighborHitting = count++;

        static public readonly int Opacity = count++;

        static public readonly int PlaySound = count++;

        static public readonly int PlaySoundOnDestroy = count++;

        static public readonly int PlaySoundAtLayerHit = count++;

        static public readonly int PlaySoundAtDroppableExit = count++;

        static public readonly int PortalEntrance = count++;

        static public readonly int PortalExit = count++;

        static public readonly int PreventAutoMerging = count++;

        static public readonly int PreventBounce = count++;

        static public readonly int PreventColorSolving = count++;

        static public readonly int PreventColorChanging = count++;

        static public readonly int PreventCompanionTargeting = count++;
        
        static public readonly int PreventInkCompanionTargeting = count++;

        static public readonly int PreventDissolveEffectOnce = count++;

        static public readonly int PreventFlyUpOnce = count++;

        static public readonly int PreventItemSpawning = count++;

        static public readonly int PreventMagnetActivation = count++;

        static public readonly int PreventNeighborHit = count++;

        static public readonly int PreventRainSpawning = count++;

        static public readonly int PreventRotation = count++;

        static public readonly int PreventScoring = count++;

        static public readonly int PreventSuperGemCreation = count++;

        static public readonly int PreventViralSpread = count++;

        static public readonly int PreventCompanionColor = count++;

        static public readonly int PreventEatenBySnake = count++;

        /// <summary>
        /// Recycle is the 101st field and gets 100. Each field adds exactly one, so a value can be
        /// checked by counting from None.
        /// </summary>
        static public readonly int Recycle = count++;

        static public readonly int Refilled = count++;

        static public readonly int Reshuffleable = count++;

        static public readonly int RegisterHitpointsLost = count++;

        static public readonly int ScreenPosition = count++;

        static public readonly int ScoringValue = count++;

        static public readonly int Slipping = count++;

        static public readonly int Slippery = count++;

        static public readonly int Spider = count++;

        static public readonly int SpiderMoveStart = count++;

        static public readonly int SpawnItem = count++;

        static public readonly int StarShooting = count++;

        static public readonly int StopScrolling = count++;

        static public readonly int SwapBlocking = count++;

        static public readonly int Swappable = count++;

        static public readonly int TargetableBySpider = count++;

        static public readonly int TargetableByCompanion = count++;

        static public readonly int ToBeRemoved = count++;

        static public readonly int ToBeScored = count++;

        static public readonly int Triggered = count++;

        static public readonly int TriggerWhenHit = count++;

        static public readonly int TutorialColor = count++;

        static public readonly int UpdateLayer = count++;

        static public readonly int UpdateOpacity = count++;

        static public readonly int UpdateScreenPosition = count++;

        static public readonly int UpdateViewColor = count++;

        static public readonly int ViewComponent = count++;

        static public readonly int Viral = count++;

        static public readonly int Window = count++;

        static public readonly int Wheel = count++;

        static public readonly int Glue = count++;

        static public readonly int Rotating = count++;

        static public readonly int ToRotate = count++;

        static public readonly int ReloadingBeforeHandleItem = count++;

        static public readonly int ReloadingAfterSwap = count++;

        static public readonly int ToMoveSpider = count++;

        static public readonly int UselessForHailstorm = count++;

        static public readonly int Unlockable = count++;

        static public readonly int Unlocking = count++;

        static public readonly int Unhittable = count++;

        static public readonly int Climbable = count++;

        static public readonly int Climbing = count++;

        static public readonly int ClimberLoseCondition = count++;  

        static public readonly int ClimberSpawning = count++;

        static public readonly int PreventClimbing = count++;

        static public readonly int AvoidedBySpawningClimber = count++;

        static public readonly int PreventSpawningClimber = count++;

        static public readonly int ToMoveNibblonian = count++;

        static public readonly int EatableByNibblonian = count++;

        static public readonly int PreventNibblonianMove = count++;

        static public readonly int Warp = count++;

        static public readonly int Conveying = count++;

        static public readonly int ShotgunCompanionTarget = count++;

        static public readonly int Converter = count++;

        static public readonly int ConverterMaterial = count++;

        static public readonly int Locking = count++;

        static public readonly int Locked = count++;

        static public readonly int ToBeLocked = count++;

        static public readonly int ToBeUnlocked = count++;

        static public readonly int VendingMachine = count++;

        static public readonly int ToCharge = count++;

        /// <summary>
        /// The last id, 161. A new id added after it takes 162 and raises count to 163 without
        /// renumbering the others; adding at the end is the only position that keeps every existing
        /// value unchanged.
        /// </summary>
        static public readonly int PreventVendingMachineTargeting = count++;
    }
}
