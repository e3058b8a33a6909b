using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Shows a character: its animated Spine prefab from "Prefabs/Characters/&lt;name&gt;&lt;variant&gt;"
	/// when there is one, else its sprite from the character library; plus its name label.
	/// </summary>
	public class CharacterComponent : MonoBehaviour
	{
		public Transform spineContainer;
		public Image characterImage;
		public SpriteLibrary characterLibrary;
		public TextMeshProUGUI nameLabel;
		/// <summary>
		/// Looping animation played when the asked expression is missing.
		/// </summary>
		public string neutralAnimation = "default_1";

		private GameObject _spineCharacter;
		private SkeletonAnimation _skeleton;
		private string _expression;

		public void SetCharacter(string characterName)
		{
			SetCharacter(characterName, null, string.Empty, string.Empty, string.Empty);
		}

		public void SetCharacter(string characterName, string nameTranslation, string expression, string variant, string skin)
		{
			if (_spineCharacter != null)
			{
				Destroy(_spineCharacter);
			}
			_spineCharacter = LoadCharacter("Prefabs/Characters/" + characterName + variant);
			_skeleton = _spineCharacter != null ? _spineCharacter.GetComponent<SkeletonAnimation>() : null;
			if (_spineCharacter != null)
			{
				_spineCharacter.transform.SetParent(spineContainer != null ? spineContainer : transform);
				_spineCharacter.transform.localPosition = Vector3.zero;
				_spineCharacter.transform.localScale = Vector3.one;
			}
			if (_skeleton != null && !string.IsNullOrEmpty(skin))
			{
				_skeleton.Skeleton.SetSkin(skin);
			}
			_expression = expression;
			if (!string.IsNullOrEmpty(expression))
			{
				SetSkeletonAnimation(expression, true);
			}
			if (characterImage != null)
			{
				characterImage.enabled = _skeleton == null;
				if (_skeleton == null && characterLibrary != null)
				{
					characterImage.sprite = characterLibrary.GetSpriteByName(characterName.ToLowerInvariant());
				}
			}
			if (nameLabel != null && nameTranslation != null)
			{
				nameLabel.text = nameTranslation;
			}
		}

		/// <summary>
		/// Plays the animation on track 0, if the skeleton has it.
		/// </summary>
		public void SetSkeletonAnimation(string animationName, bool loop)
		{
			if (HasAnimation(animationName))
			{
				_skeleton.state.SetAnimation(0, animationName, loop);
			}
		}

		public void PlayAnimationAndReturnToIdeLoop(float delay, string animationName, string idleAnimationName)
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(PlayThenIdle(delay, animationName, idleAnimationName));
			}
		}

		/// <summary>
		/// Without a Spine character the sprite is shown centred.
		/// </summary>
		public void CenterSpriteVersionIfNoSpineCharacter()
		{
			if (_skeleton == null && characterImage != null)
			{
				characterImage.transform.localPosition = Vector3.zero;
			}
		}

		/// <summary>
		/// A boss without the asked expression plays its neutral loop instead of standing still.
		/// </summary>
		public void FixNeutralBoss()
		{
			if (_skeleton != null && !HasAnimation(_expression))
			{
				SetSkeletonAnimation(neutralAnimation, true);
			}
		}

		private IEnumerator PlayThenIdle(float delay, string animationName, string idleAnimationName)
		{
			yield return new WaitForSeconds(delay);
			if (HasAnimation(animationName))
			{
				_skeleton.state.SetAnimation(0, animationName, false);
				if (HasAnimation(idleAnimationName))
				{
					_skeleton.state.AddAnimation(0, idleAnimationName, true, 0f);
				}
			}
		}

		private bool HasAnimation(string animationName)
		{
			return _skeleton != null && !string.IsNullOrEmpty(animationName) && _skeleton.skeleton.data.FindAnimation(animationName) != null;
		}

		private static GameObject LoadCharacter(string prefabId)
		{
			var services = GameObject.FindGameObjectWithTag("Services");
			return services != null ? services.GetComponent<PrefabService>().GetInstance(prefabId) : null;
		}
	}
}
