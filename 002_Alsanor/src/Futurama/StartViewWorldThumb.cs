/*
 * Shows a world's thumbnail by setting the image to the sprite in the assigned library whose name
 * matches the world string.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.UI;

namespace Alsanor.Futurama
{
	public class StartViewWorldThumb : MonoBehaviour
	{	
		public SpriteLibrary backgroundLibrary;
		public Image worldImage;
		
		public void SetWorld(string world)
		{
			worldImage.sprite = backgroundLibrary.GetSpriteByName(world);
		}	

	}


}
