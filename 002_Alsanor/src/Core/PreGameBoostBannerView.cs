using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Core
{
	/// <summary>
	/// Banner announcing a pre-game boost: shows the text and the boost's icon, then removes itself
	/// after displayDuration seconds.
	/// </summary>
	public class PreGameBoostBannerView : MonoBehaviour
	{
		[Serializable]
		public class BoostIcon
		{
			public BoostType type;
			public GameObject icon;
		}

		public TMPro.TextMeshProUGUI label;
		public List<BoostIcon> icons = new List<BoostIcon>();
		public float displayDuration = 2f;

		public void Init(string text, BoostType type)
		{
			label.text = text;
			icons.ForEach(o => o.icon.SetActive(o.type == type));
			StartCoroutine(RemoveAfterDisplay());
		}

		private IEnumerator RemoveAfterDisplay()
		{
			yield return new WaitForSeconds(displayDuration);
			Destroy(gameObject);
		}
	}
}
