/*
 * Sends one board-item layer to the entity's view. The layer is picked by the configurable cid and
 * type ids, and the call passes depth, sprite, layer id, culling layer, colour and an optional
 * start delay.
 */
namespace Alsanor.Futurama
{
	public class RenderLayersSystem : FuturamaSystem
	{
		public int cid {get;set;}

		public int[] typeIds {get;set;}

		protected override int[] GetTypeIds()
		{
			return typeIds;
		}

		protected override void Process(Entitas.Entity item)
		{
			var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if(viewComponent.view != null)
			{
				var layer = item.GetComponent<BoardItemLayer>(cid);

				string spriteId = layer.spriteId;
				float delay = 0f;
				// The stagger delay applies only when the layer sets delayRendering. A positive
				// delay is also copied to DelayFinishingPhase.
				if(item.HasComponent(CId.ItemEventsBaseDelay) && layer.delayRendering)
				{
					delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
					if(delay > 0f)
					{
						Delay d = item.EnsureComponent<Delay>(CId.DelayFinishingPhase);
						d.delay = delay;
					}
				}
				viewComponent.view.UpdateLayer(layer.depth, spriteId, layer.id.ToString(), layer.cullingLayer, layer.color, delay);
				
				// A null sprite is still sent to the view, and then the layer component is
				// dropped.
				if(spriteId == null)
				{
					item.RemoveComponent(cid);
				}
			}
			// This runs whether or not a view exists.
			item.PreventComponent(CId.UpdateLayer);
		}
	}
}
