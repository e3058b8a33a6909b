/*
 * Fills the injection container for one game. Each model interface gets one shared implementation,
 * several system classes become concrete singletons, and the level being played and its tutorial
 * are bound as ready-made values. InitBoard, InitBossBattle and InitAdaptiveDifficultyModifiers
 * inject ILevel, ITutorial or these models, so this command has to run before them.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
    public class BindGameModels : Command
    {
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ITutorialList tutorials { get; set; }

        public override void Execute()
        {
            BindModel<ICrossContextSignalCache, CrossContextSignalCache>();
            BindModel<IMediatorMapping, MediatorMapping>();
            BindModel<IMediatorCache, MediatorCache>();
            BindModel<IEntityCache, EntityCache>();
            BindModel<ICommandQueue, CommandQueue>();
            BindModel<IGamePhases, GamePhases>();
            BindModel<IBoard, Board>();
            BindModel<ILayerMap, LayerMap>();
            BindModel<ICurrentMove, Move>();
            BindModel<IScore, Score>();
            BindModel<IRoundStats, RoundStats>();
            BindModel<IRound, Round>();
            BindModel<IObjectives, Objectives>();
            BindModel<IViralSpread, ViralSpread>();
            BindModel<IClimber, Climber>();
            BindModel<ICompanion, Companion>();
            BindModel<IDropping, Dropping>();
            BindModel<IItemHelper, ItemHelper>();
            BindModel<IAnimationHelper, AnimationHelper>();
            BindModel<IHint, Hint>();
            BindModel<IItemCounter, ItemCounter>();
            BindModel<IItemFactory, ItemFactory>();
            BindModel<IGameMessage, GameMessage>();
            BindModel<IBossBattle, BossBattle>();
            BindModel<IBoost, Boost>();
            BindModel<IConnections, Connections>();
            BindModel<IAdaptiveColorSpawning, AdaptiveColorSpawning>();
            BindModel<IDistributeColorContraints, DistributeColorConstraints>();
            BindModel<IFindPossibleMovesHelper, FindPossibleMovesHelper>();
            BindModel<IFindCombosHelper, FindCombosHelper>();
            BindModel<INibblonian, Nibblonian>();
            BindModel<IWarpField, WarpField>();
            BindModel<IChests, Chests>();
            BindModel<IVendingMachine, VendingMachine>();

            // These systems are bound by their own class with no interface. Code injects them by
            // concrete type and receives one shared instance.
            injectionBinder.Bind<RecycleSystem>().ToSingleton();
            injectionBinder.Bind<ScoreItemSystem>().ToSingleton();
            injectionBinder.Bind<ReloadAfterSwapSystem>().ToSingleton();
            injectionBinder.Bind<ReloadBeforeHandleItemSystem>().ToSingleton();
            injectionBinder.Bind<SpiderCleanupSystem>().ToSingleton();
            injectionBinder.Bind<MoveNibblonianSystem>().ToSingleton();

            var currentLevel = levelDataProvider.currentLevel;

            // Binding to an object makes the existing level a value binding, so every injection of
            // ILevel gets this same object. GetPrefabsToPreload relies on this when it mixes level
            // with levelDataProvider.currentLevel.
            injectionBinder.Bind<ILevel>().To(currentLevel);
            Log.Info("STARTING LEVEL : " + currentLevel.name);

            // The tutorial is looked up by level name and its hasSteps is read straight after, so
            // GetTutorial must return an object for every level name.
            var tutorial = tutorials.GetTutorial(currentLevel.name);
            injectionBinder.Bind<ITutorial>().To(tutorial);

            if (tutorial.hasSteps)
            {
                Log.Info("FOUND TUTORIAL");
            }
        }

        /// <summary>
        /// Binds TInterface to T as a singleton. The container builds T on the first request and
        /// hands that one instance to every later injection of TInterface.
        /// </summary>
        private void BindModel<TInterface, T>()
        {
            injectionBinder.Bind<TInterface>().To<T>().ToSingleton();
        }
    }
}
