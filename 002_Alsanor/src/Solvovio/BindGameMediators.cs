/*
 * Registers eight pairs of view interface and mediator class with the injected IMediatorMapping.
 * BindGameModels binds that mapping as a singleton, so every command that injects it after that
 * shares this same registry.
 */
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
    public class BindGameMediators : Command
    {
        [Inject]
        public IMediatorMapping mediatorMap { get; set; }

        public override void Execute()
        {
            mediatorMap.Register<IGameContextView, GameContextMediator>();
            mediatorMap.Register<ITutorialGameContextView, TutorialGameContextMediator>();
            mediatorMap.Register<IBoardView, BoardMediator>();
            mediatorMap.Register<ICompanionView, CompanionMediator>();
            mediatorMap.Register<IBoostsView, BoostsMediator>();
            mediatorMap.Register<IBoostBubbleView, BoostBubbleMediator>();
            mediatorMap.Register<ITutorialUIView, TutorialUIMediator>();
            mediatorMap.Register<ITutorialView, TutorialMediator>();
        }
    }
}
