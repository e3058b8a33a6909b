using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Reads the device's rotation lock: Android's "accelerometer_rotation" system setting is 1
	/// when the user lets the screen rotate.
	/// </summary>
	public static class AndroidRotationLockUtil
	{
		/// <summary>
		/// Only Android has the lock, so elsewhere rotation is always allowed.
		/// </summary>
		public static bool AllowAutorotation()
		{
			if (Application.platform != RuntimePlatform.Android)
			{
				return true;
			}
			using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			using (var contentResolver = activity.Call<AndroidJavaObject>("getContentResolver"))
			using (var systemSettings = new AndroidJavaClass("android.provider.Settings$System"))
			{
				return systemSettings.CallStatic<int>("getInt", contentResolver, "accelerometer_rotation", 0) == 1;
			}
		}
	}
}
