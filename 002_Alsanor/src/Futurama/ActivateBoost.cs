/*
 * Base command for starting a boost. It clears the hint, deselects the current move's origin cell,
 * runs the subclass's Activate and then enters the ActivatingBoost phase. Subclasses preselect
 * cells through SetBoostSelection, which records an index as boost input and marks it selected.
 * ActivateBoostWithoutInput keeps the base behavior unchanged.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama 
{
    public abstract class ActivateBoost : Command 
    {
		protected ActivateBoost () { }

        [Inject] public IBoost boost { get; set; }
        [Inject] public IGamePhases phases { get; set; }
        [Inject] public SetSelectionSignal setSelection { get; set; }
        [Inject] public ResetHintSignal resetHint { get; set; }
		[Inject] public ICurrentMove move { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public UpdateBoostsUISignal updateBoostUI { get; set; }

        public override void Execute() 
        {
            resetHint.Dispatch();
			setSelection.Dispatch(move.origin, false);
            Activate();
			// The phase is entered after Activate, so any preselection made by a subclass is
			// already recorded.
			phases.Enter(PhaseType.ActivatingBoost);
        }

        protected virtual void Activate() { }

        protected void SetBoostSelection(int index)
        {
            boost.AddInput(index);
            setSelection.Dispatch(index, true);
        }
    }

    public class ActivateBoostWithoutInput : ActivateBoost 
    {
        public override void Execute() 
        {
            base.Execute();
        }
    }
}
