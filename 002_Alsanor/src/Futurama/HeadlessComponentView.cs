using System.Collections.Generic;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The view of a board item in the headless game: it shows nothing, so its events take no time.
	/// </summary>
	public class HeadlessComponentView : IComponentView
	{
		public string prefabId { get; set; }

		public float HandleItemEvents(List<ItemEvents.Event> listOfEvents)
		{
			return 0f;
		}

		public void UpdatePosition(float x, float y)
		{
		}

		public void UpdateLayer(int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color = null, float delay = 0f)
		{
		}

		public void Remove()
		{
		}
	}
}
