/*
 * Visual for an entity that handles item event lists and returns a float. It moves to x/y, updates
 * a layer's sprite, layer, culling, optional color and delay, and can be removed.
 */
using System.Collections.Generic;
using UnityEngine;

using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public interface IComponentView
	{
		string prefabId { get; set; }
		float HandleItemEvents(List<ItemEvents.Event> listOfEvents);
		void UpdatePosition(float x, float y);
		void UpdateLayer(int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color = null, float delay = 0f);
		void Remove();
	}
}
