using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Tints the sprites of the board item it is played on, brighter (Additive) or inverted
	/// (Negativ), and restores their colours on clean-up.
	/// </summary>
	public class TintBoardItem : EffectView
	{
		public enum TiniBoardType
		{
			Additive,
			Negativ
		}

		/// <summary>
		/// How far Additive moves each colour towards white.
		/// </summary>
		public float additiveAmount = 0.5f;

		private readonly List<KeyValuePair<SpriteRenderer, Color>> _tinted = new List<KeyValuePair<SpriteRenderer, Color>>();

		public override void Init(IDictionary<string, object> options)
		{
			base.Init(options);
			object type;
			var tint = options.TryGetValue("type", out type) ? (TiniBoardType)type : TiniBoardType.Additive;
			var item = transform.parent != null ? transform.parent : transform;
			foreach (var spriteRenderer in item.GetComponentsInChildren<SpriteRenderer>())
			{
				var color = spriteRenderer.color;
				_tinted.Add(new KeyValuePair<SpriteRenderer, Color>(spriteRenderer, color));
				spriteRenderer.color = tint == TiniBoardType.Additive
					? Color.Lerp(color, Color.white, additiveAmount)
					: new Color(1f - color.r, 1f - color.g, 1f - color.b, color.a);
			}
		}

		public override void CleanUp()
		{
			foreach (var tinted in _tinted)
			{
				if (tinted.Key != null)
				{
					tinted.Key.color = tinted.Value;
				}
			}
			_tinted.Clear();
			base.CleanUp();
		}
	}
}
