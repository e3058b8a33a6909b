/*
 * A short-lived sprite copy of a board item hit by the hailstorm. After the given delay it shakes
 * in place, then falls to the target, with x and y eased separately. It destroys its own
 * GameObject when the sequence completes.
 */
using Coconut;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HailstormAffectedItem : MonoBehaviour
	{
		const float DURATION = 0.3f;

		public SpriteLibrary boardItemsLibrary;
		public SpriteRenderer spriteRenderer;
		public SpriteTool spriteTool = new SpriteTool();

		public void Init(AcceptHailstormBoost.HailstormHitData.AffectedItem data, float delay, Vector3 targetPosition)
		{
			string spriteName = spriteTool.GetSpriteId(data);

			spriteRenderer.sprite = boardItemsLibrary.GetSpriteByName(spriteName);
			spriteRenderer.sortingOrder = data.sortingOrder;

			var view = data.view as ComponentView;
			if (view != null)
			{
				transform.rotation = view.transform.rotation;
			}

			Sequence sequence = DOTween.Sequence();
			sequence.Append(transform.DOShakePosition(data.shakeDuration, new Vector3(11, 11, 0), 20, 90, false));
			sequence.Append(transform.DOMoveY(targetPosition.y, DURATION).SetEase(Ease.InBack));
			// Inserted at shakeDuration, the x move runs alongside the y move, both for DURATION,
			// so the item falls along a curve.
			sequence.Insert(data.shakeDuration, transform.DOMoveX(targetPosition.x, DURATION).SetEase(Ease.InQuad));

			sequence.SetDelay(delay);
			sequence.OnComplete(OnComplete);
			sequence.Play();
		}

		void OnComplete()
		{
			Destroy(gameObject);
		}
	}
}
