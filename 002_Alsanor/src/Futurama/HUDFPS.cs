using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Frames-per-second display of the developer menu: counts the frames of each interval and
	/// shows the rate in its label.
	/// </summary>
	public class HUDFPS : MonoBehaviour
	{
		public float updateInterval = 0.5f;
		public TMPro.TextMeshProUGUI label;

		private float _elapsed;
		private int _frames;

		public float fps { get; private set; }

		private void Update()
		{
			_elapsed += Time.deltaTime;
			_frames++;
			if (_elapsed >= updateInterval)
			{
				fps = _frames / _elapsed;
				_elapsed = 0f;
				_frames = 0;
				if (label != null)
				{
					label.text = fps.ToString("F1") + " FPS";
				}
			}
		}
	}
}
