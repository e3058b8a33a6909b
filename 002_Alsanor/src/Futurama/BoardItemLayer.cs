/*
 * Component describing one render layer of a board item: depth, layer, culling layer, sprite, tint
 * and delayed rendering.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class BoardItemLayer : FuturamaComponent {

		public int depth;
		public LayerId id;
		public int cullingLayer;
		public string spriteId;
		public Alsanor.Utils.Math.Vector4<float> color;
		public bool delayRendering = true;
	}
}
