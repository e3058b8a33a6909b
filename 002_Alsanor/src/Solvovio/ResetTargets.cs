/*
 * Fades every Tutorial-layer entity with Opacity to alpha 0 over 0.2 seconds and prevents
 * InputBlocking on it, undoing what MarkTargets set up.
 */
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public class ResetTargets : Command
	{
		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			for (var i = 0; i < board.count; i++) //Reset tutorial transparency
			{
				var entity = board.GetItemAt(LayerId.Tutorial, i);
				if (entity.HasComponent(CId.Opacity))
				{
					var opac = entity.GetComponent<Opacity>(CId.Opacity);
					opac.tweenTime = 0.2f;
					opac.alpha = 0;
					entity.EnsureComponent(CId.UpdateOpacity);
					entity.PreventComponent(CId.InputBlocking);
				}
			}
		}
	}
}
