using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Core
{
	/// <summary>
	/// Banner announcing a pre-game boost: shows the text.
	/// </summary>
	public class PreGameBoostBannerView : MonoBehaviour
	{
		public TMPro.TextMeshProUGUI label;

		public void Init(string text, BoostType type)
		{
			label.text = text;
		}
	}
}
