using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Game background: one background per world (the last one serves later worlds), a cover whose
	/// alpha dims the board's surroundings, and the Last Hurrah animation.
	/// </summary>
	public class BackgroundView : MediatableView, IBackgroundView
	{
		public List<GameObject> worldBackgrounds = new List<GameObject>();
		public SpriteRenderer cover;
		public GameObject lastHurrahAnimation;

		public event Action onLoadingBackgroundFinished = () => { };

		public void SetBackground(int worldIndex)
		{
			int index = Mathf.Clamp(worldIndex, 0, worldBackgrounds.Count - 1);
			for (int i = 0; i < worldBackgrounds.Count; i++)
			{
				worldBackgrounds[i].SetActive(i == index);
			}
			onLoadingBackgroundFinished();
		}

		public void SetCoverAlpha(float alpha)
		{
			if (cover != null)
			{
				var color = cover.color;
				color.a = alpha;
				cover.color = color;
			}
		}

		public void SetLastHurrahBackgroundAnimation(bool active)
		{
			if (lastHurrahAnimation != null)
			{
				lastHurrahAnimation.SetActive(active);
			}
		}
	}
}
