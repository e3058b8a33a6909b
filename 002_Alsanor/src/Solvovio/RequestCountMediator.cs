/*
 * Keeps a request badge current. The number shown is the Facebook request service's available
 * request count plus the command bucket's uncompleted command count. It is recomputed whenever
 * either source raises its update event.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class RequestCountMediator : Mediator<IRequestCountView>
	{
		[Inject]
		public IFacebookService facebookService { get; set; }
		[Inject]
		public ICommandBucketService commandBucketService {get; set; }

		public override void OnRegister ()
		{
			base.OnRegister ();

			facebookService.requestService.onRequestsUpdate += UpdateRequestCount;
			commandBucketService.onCommandsUpdate += UpdateRequestCount;
			// Called once immediately, so the badge is correct before either source reports a
			// change.
			UpdateRequestCount ();
		}

		public override void OnRemove ()
		{
			facebookService.requestService.onRequestsUpdate -= UpdateRequestCount;
			commandBucketService.onCommandsUpdate -= UpdateRequestCount;
			base.OnRemove ();
		}
		
		private void UpdateRequestCount()
		{
			var totalRequestCount = facebookService.requestService.availableRequestCount;
			totalRequestCount += commandBucketService.uncompletedCommandsCount;
			view.SetRequestCount (totalRequestCount);
		}
	}
}
