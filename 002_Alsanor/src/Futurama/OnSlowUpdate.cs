/*
 * On each slow update it dispatches the lives-refill check and then the unlimited-lives update, in
 * that order.
 */
using strange.extensions.command.impl;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class OnSlowUpdate : Command
	{
		[Inject]
		public float deltaTime { get; set; }

		[Inject]
		public CheckToAddLivesSignal checkToAddLives { get; set; }

		[Inject]
		public UpdateUnlimitedLivesSignal updateUnlimitedLives { get; set; }

		public override void Execute()
		{
			checkToAddLives.Dispatch();
			updateUnlimitedLives.Dispatch();
		}
	}
}
