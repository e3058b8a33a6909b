// Stand-in for DOTween: the shortcut tweens on Unity components (transforms, UI images, canvas groups, sprites).
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		internal static Tweener Vector(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return new ValueTweener<Vector3>(target, getter, (a, t) => setter(a + (endValue - a) * t), duration);
		}

		internal static Tweener Float(Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return new ValueTweener<float>(target, getter, (a, t) => setter(a + (endValue - a) * t), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
		}

		/// <summary>
		/// Euler angles from the start to endValue; Fast takes each axis the short way round, FastBeyond360 turns
		/// the whole difference.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new ValueTweener<Vector3>(target, () => target.eulerAngles, (a, t) => target.eulerAngles = Turn(a, endValue, mode, t), duration);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new ValueTweener<Vector3>(target, () => target.localEulerAngles, (a, t) => target.localEulerAngles = Turn(a, endValue, mode, t), duration);
		}

		static Vector3 Turn(Vector3 from, Vector3 to, RotateMode mode, float t)
		{
			if (mode == RotateMode.Fast)
			{
				to = from + new Vector3(ShortWay(from.x, to.x), ShortWay(from.y, to.y), ShortWay(from.z, to.z));
			}
			return from + (to - from) * t;
		}

		/// <summary>
		/// The turn from a to b in degrees, within -180..180.
		/// </summary>
		static float ShortWay(float a, float b)
		{
			float d = (b - a) % 360;
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}

		/// <summary>
		/// Out to start + punch and back, vibrato more times, shrinking; ends at the start scale.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			// elasticity is ignored in this stub, so the scale swings evenly to both sides of the
			// start, damped by 1 - t. DOTween uses elasticity to set how far the punch goes back
			// past the start.
			return new ValueTweener<Vector3>(target, () => target.localScale,
				(a, t) => target.localScale = a + punch * ((float)Math.Sin(t * Math.PI * (vibrato + 1)) * (1 - t)), duration);
		}

		/// <summary>
		/// Shakes around the start, vibrato times over the tween, fading out to the start position.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
		{
			// randomness is ignored in this stub, so every call follows the same sine/cosine path.
			// DOTween uses randomness to vary the shake direction.
			return new ValueTweener<Vector3>(target, () => target.position, (a, t) =>
			{
				double turn = 2 * Math.PI * vibrato * t;
				Vector3 v = a + new Vector3(strength.x * (float)Math.Sin(turn), strength.y * (float)Math.Cos(turn * 1.3), strength.z * (float)Math.Sin(turn * 0.7)) * (1 - t);
				target.position = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
			}, duration);
		}
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return new ValueTweener<Color>(target, () => target.color, (a, t) => target.color = new Color(a.r + (endValue.r - a.r) * t, a.g + (endValue.g - a.g) * t, a.b + (endValue.b - a.b) * t, a.a + (endValue.a - a.a) * t), duration);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return ShortcutExtensions.Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return new ValueTweener<Vector2>(target, () => target.anchoredPosition, (a, t) => target.anchoredPosition = a + (endValue - a) * t, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return ShortcutExtensions.Float(target, () => target.alpha, f => target.alpha = f, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return ShortcutExtensions.Float(target, () => target.color.a, f =>
			{
				Color c = target.color;
				c.a = f;
				target.color = c;
			}, endValue, duration);
		}
	}
}
