/*
 * Collects sprites from SpriteRenderer children into a lookup keyed by name. Containers that start
 * before the registry's own Start are parked in a static list and absorbed once it starts. After
 * that the instance is published, and later containers add or remove their sprites directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class SpriteRegistry : MonoBehaviour {

		private static SpriteRegistry _spriteRegistry;
		private IDictionary<string, Sprite> _nameSpriteMap;

		public SpriteRegistry () {}

		private static List<GameObject> _spriteContainers = new List<GameObject>();
		public static void AddSpriteContainer(SpriteContainer spriteContainer){
			if(_spriteRegistry == null){
				// Only the GameObject is kept; its sprites are read when the registry starts.
				_spriteContainers.Add(spriteContainer.gameObject);
			}else{
				_spriteRegistry.AddSprites(spriteContainer.gameObject);
			}
		}

		public static void RemoveSpriteContainer(SpriteContainer spriteContainer){
			if(_spriteRegistry == null){
				_spriteContainers.Remove(spriteContainer.gameObject);
			}else{
				_spriteRegistry.RemoveSprites(spriteContainer.gameObject);
			}
		}
		
		void Awake () {
			if (_spriteRegistry != null) {
				Destroy(gameObject);
			}

			_nameSpriteMap = new Dictionary<string, Sprite>();
		}

		void Start () {

			// add all prefab spriteeders
			AddSprites(gameObject);

			// add all gameobject spriteeders
			foreach(GameObject spriteContainer in _spriteContainers) {
				// Containers destroyed before this point were already taken out of the list by
				// RemoveSpriteContainer.
				AddSprites(spriteContainer);
			}
			_spriteContainers.Clear();

			// now we are activ so register me as static one
			_spriteRegistry = this;
		}

		private void AddSprites(GameObject spriteContainer){
			SpriteRenderer[] spriteRenderer = spriteContainer.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer view in spriteRenderer) {
				var sprite = view.sprite;
				// Keys are GameObject names, so the first sprite with a given name wins and later
				// ones only log a warning.
				string key = view.gameObject.name;
				if(sprite != null){
					if(!_nameSpriteMap.ContainsKey(key)) {
						_nameSpriteMap.Add(key, sprite);
					} else {
						Log.Warning ("SPRITE REGISTRY : DUPLICATED ENTRY " + key);
					}
					// The renderer is switched off once read, so container sprites act as a
					// library and are not drawn.
					view.gameObject.SetActive(false);
				}else{
					Log.Warning ("SPRITE REGISTRY : SPRITE NOT SET " + view.gameObject.name);
				}
			}
		}
		
		private void RemoveSprites(GameObject spriteContainer){
			SpriteRenderer[] spriteRenderer = spriteContainer.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer view in spriteRenderer) {
				var sprite = view.sprite;
				string key = view.gameObject.name;
				if(sprite != null && _nameSpriteMap.ContainsKey(key)) {
					_nameSpriteMap.Remove(key);
				}
			}
		}

		#region public logic
		public Sprite GetSprite(string spriteId) {
			Sprite sprite = null;
			var success = _nameSpriteMap.TryGetValue(spriteId, out sprite);
			// A missing id asserts and yields null.
			Log.Assert(success, "missing sprite in registry " + spriteId);
			return sprite;
		}
		#endregion
	}
}
