/*
 * Hands its GameObject's sprite renderers to SpriteRegistry on Start and withdraws them on
 * destroy.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class SpriteContainer : MonoBehaviour {

		void Start () {
			SpriteRegistry.AddSpriteContainer (this);
		}

		void OnDestroy() {
			SpriteRegistry.RemoveSpriteContainer (this);
		}
	}
}
