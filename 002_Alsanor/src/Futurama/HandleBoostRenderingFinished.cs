/*
 * Runs after boost rendering finishes. It reads objective progress through a ReturnValue that the
 * get signal's handler fills, broadcasts that progress, and only then enters item handling.
 */
using System.Collections.Generic;
namespace Alsanor.Futurama
{
    public class HandleBoostRenderingFinished : strange.extensions.command.impl.Command
    {
		[Inject] public GetObjectiveProgressSignal getObjectiveProgress { get; set; }
		[Inject] public ObjectiveProgressUpdatedSignal objectiveProgressUpdated { get; set; }
		[Inject] public EnterHandleItemsSignal enterHandleItems { get; set; }

        public override void Execute()
        {
			ReturnValue< List<ObjectiveProgress> > oldObjProgresses = new ReturnValue< List<ObjectiveProgress> > ();
			getObjectiveProgress.Dispatch(oldObjProgresses);
			// oldObjProgresses.value is read right after Dispatch, so the handler must fill it
			// synchronously.
			objectiveProgressUpdated.Dispatch(oldObjProgresses.value);
			enterHandleItems.Dispatch();
        }
    }
}
