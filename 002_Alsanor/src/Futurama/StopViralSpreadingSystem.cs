/*
 * Whenever a viral item carries Damage, clears the shared viral-spread flag so spreading stops;
 * the item itself is left unchanged.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class StopViralSpreadingSystem : FuturamaSystem
	{
		[Inject]
		public IViralSpread viralSpread {get;set;}

		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.Viral,
				CId.Damage
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			viralSpread.isSpreading = false;
		}
	}
}
