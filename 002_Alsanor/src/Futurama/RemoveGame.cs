/*
 * Tears down the game context in four steps. It resets the game, unbinds the cross-context signals
 * and removes all cached mediators. Last, it removes this context from the first context.
 */
using Substance.Game;
using strange.extensions.context.impl;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class RemoveGame : strange.extensions.command.impl.Command
    {
        [Inject]
        public IMediatorCache mediators { get; set; }

        [Inject]
        public FuturamaContext context { get; set; }

        [Inject]
        public UnbindCrossContextSignal unbindCrossContext { get; set; }

        [Inject]
        public IGame game { get; set; }

        public override void Execute()
        {
            game.Reset();
            unbindCrossContext.Dispatch();
            mediators.RemoveAll();
            Context.firstContext.RemoveContext(context);

        }
    }
}
