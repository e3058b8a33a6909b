/*
 * Drives one world's character card on the meta map. SetIndex stores the world index and loads the
 * world thumbnail and the character sprite. SetLockState greys or colours the card and switches
 * between the normal, locked and timed-lock name and button objects. The selected setter plays the
 * selection animation. The label strings are copied into their TextMeshPro labels only inside
 * SetLockState, so they need to be set before it runs. A click hands the stored world index to the
 * MetaMapView found among the parents.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama {
	public class MetaMapCharacter : MonoBehaviour {
		public Image characterBackground;
		public Image character;
		public Image lockedIcon;
		public Image timeLockedIcon;
		public Material greyMaterial;
		public Material coloredMaterial;
		public Material filledMaterial;

		public GameObject buttonGO;
		public GameObject nameGO;
		public TMPro.TextMeshProUGUI buttonLabel;
		public TMPro.TextMeshProUGUI nameLabel;

		public GameObject buttonLockedGO;
		public GameObject nameLockedGO;
		public GameObject nameComingSoonGO;
		public GameObject buttonComingSoonGO;

		public TMPro.TextMeshProUGUI buttonLockedLabel;
		public TMPro.TextMeshProUGUI nameLockedLabel;
		public TMPro.TextMeshProUGUI comingSoonLabel;
		public TMPro.TextMeshProUGUI buttonComingSoonLabel;
		
		public Animator animator;
		
		private int _worldIndex;
		private bool _selected;
		private bool _setCharacterNativeSize;
		
		public string lockedText { get; set; }
		public string comingSoonText { get; set; }
		public string localizedNameText { get; set; }
		/// <summary>
		/// These write-only setters go straight to their label's text and keep no value of their
		/// own, so the referenced label must be assigned before they are used.
		/// </summary>
		public string localizedButtonLabel { set { buttonLabel.text = value; }}
		public string localizedName { set { nameLabel.text = value; }}
		public string localizedButtonLockedLabel { set { buttonLockedLabel.text = value; }}
		public string localizedNameLockedLabel { set { nameLockedLabel.text = value; }}
		public string localizedComingSoonLabel { set { comingSoonLabel.text = value; }}
		public string localizedButtonComingSoonLabel { set { buttonComingSoonLabel.text = value; }}

		public void OnPointerClick()
		{
			GetComponentInParent<MetaMapView>().SelectWorld(_worldIndex);
		}

		public bool selected {
			set {
				// The animator fires only on a real change, and only while the card is active in
				// the hierarchy. An inactive card records the new state without playing IN or OUT.
				if (value != _selected) {
					_selected = value;
					if (gameObject.activeInHierarchy) {
						if (_selected) {
							animator.SetTrigger("IN");
						} else {
							animator.SetTrigger("OUT");
						}
					}
				}
			}
		}

		public void SetIndex(int index, string world_name, string character_name)
		{
			_worldIndex = index;
			Sprite backgroundImage = Resources.Load<Sprite>(string.Format("Graphics/WorldThumbnails/{0}", world_name));
			characterBackground.sprite = backgroundImage;

			Sprite characterImage = Resources.Load<Sprite>(PrefabAssetPath.CharacterSpriteAssetPath(character_name));
			character.sprite = characterImage;
			// This flag makes the next LateUpdate call SetNativeSize once, after the new sprite is
			// in place.
			_setCharacterNativeSize = true;
		}

		void LateUpdate()
		{
			if (_setCharacterNativeSize) {
				_setCharacterNativeSize  = false;
				character.SetNativeSize();
			}
		}

		public void SetLockState(MetaMapMediator.WorldInfo info)
		{
			bool locked = info.HasAnyLock();
			// Plain Locked status gets the padlock icon and the locked name and button. LockedDate
			// and ComingSoon share the timed icon and the coming-soon objects.
			bool showTimedLock = info.status == MetaMapMediator.WorldStatus.LockedDate || info.status == MetaMapMediator.WorldStatus.ComingSoon;
			
			characterBackground.material = locked ? greyMaterial :coloredMaterial;

			character.material = locked ? filledMaterial : coloredMaterial;
			character.GetComponent<Outline>().enabled = locked;
			// A locked character is drawn as a near-black silhouette with its Outline enabled, so
			// the character image needs an Outline component.
			character.color = locked ? new Color(0.1f, 0.1f, 0.1f) : Color.white;
			
			lockedIcon.gameObject.SetActive(info.status == MetaMapMediator.WorldStatus.Locked);
			timeLockedIcon.gameObject.SetActive(showTimedLock);
			
			localizedName = localizedNameText;
			localizedNameLockedLabel = localizedNameText;
			localizedComingSoonLabel = localizedNameText;
			localizedButtonComingSoonLabel = comingSoonText;
			localizedButtonLockedLabel = lockedText;

			nameComingSoonGO.SetActive(showTimedLock);
			buttonComingSoonGO.SetActive(showTimedLock);
			nameLockedGO.SetActive(info.status == MetaMapMediator.WorldStatus.Locked);
			buttonLockedGO.SetActive(info.status == MetaMapMediator.WorldStatus.Locked);

			// The plain name shows only when the world has no lock of any kind and no timed lock.
			nameGO.SetActive(!locked && ! showTimedLock);
		}
	}
}
