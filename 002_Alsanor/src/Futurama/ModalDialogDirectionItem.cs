/*
 * One speech-bubble slot of a modal dialog: it holds the bubble text, the character name and
 * either a static sprite or an animated character object placed under spineContainer. Activate
 * puts that object's renderer on a UI sorting layer with a positive-mask shader, and OnDestroy
 * sets the negative-mask shader on it again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class ModalDialogDirectionItem : MonoBehaviour 
	{
		public ModalView.ModalDirection direction;
		public TextMeshProUGUI speechbubbleText;
		public TextMeshProUGUI characterName;
		public Image characterImage;
		public Image arrow;
		public GameObject spineContainer;

		private GameObject spineCharacterGameObject;

		public void SetCharacterName(string characterNameTranslation)
		{
			this.characterName.text = characterNameTranslation;
		}

		public void SetCharacter(Sprite sprite)
		{
			characterImage.sprite = sprite;
		}

		public void SetCharacter(GameObject character)
		{
			// The animated object takes the place of the static image, so the Image is disabled
			// before the object is moved under spineContainer at zero offset and unit scale.
			characterImage.enabled = false;
			spineCharacterGameObject = character;
			SetupAnimatedCharacter(spineCharacterGameObject, characterName.text);
		}

		private void SetupAnimatedCharacter(GameObject go, string characterName)
		{
			go.transform.SetParent(spineContainer.transform);
			go.transform.localPosition = UnityEngine.Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.transform.SetChildrenActive(false);
		}


		public void Activate()
		{
			if (spineCharacterGameObject)
			{
				Renderer renderer = spineCharacterGameObject.GetComponent<Renderer>();

				if (renderer)
				{
					renderer.sortingLayerName = "UI_Layer_Three";
					renderer.sortingOrder = 50;
					// sharedMaterial is the material asset shared by every renderer that uses it,
					// so this shader change reaches beyond this item until OnDestroy replaces it.
					renderer.sharedMaterial.shader = UnityEngine.Shader.Find("Sprites/Mask/Sprite-Masked-Positive");
				}
			}
		}

		public void SetSetSpeechbubbleTextText(string text)
		{
			speechbubbleText.text = text;
		}

		public void SetInactive()
		{
			arrow.enabled = false;
		}

		void OnDestroy()
		{
			if (spineCharacterGameObject)
			{
				Renderer renderer = spineCharacterGameObject.GetComponent<Renderer>();

				if (renderer)
					renderer.sharedMaterial.shader = UnityEngine.Shader.Find("Sprites/Mask/Sprite-Masked-Negative");				
			}
			
		}

		void LateUpdate()
		{
			// Runs every frame so the Image keeps the pixel size of whatever sprite SetCharacter
			// last assigned.
			characterImage.SetNativeSize();
		}
	}
}
