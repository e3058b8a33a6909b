/*
 * Sizes the injected board to the current level's width and height, using the ILevel that
 * BindGameModels binds.
 */
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class InitBoard : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            board.Init(level.width, level.height);
        }
    }
}
