/*
 * Resolves Android storage directories through JNI calls on the current Unity activity and keeps
 * them in static fields, so Init must run before they are read. It fills the internal and external
 * files paths, logs both, then reads the internal files path a second way through raw JNI method
 * IDs, logging a warning instead of throwing if that fails.
 */
using System;
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Utils
{
	public class StoragePaths
	{
		public static string SecureStoragePath;
		public static string LargeStoragePath;
		public static string AlternativeSecureStoragePath;

		public static void Init()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject applicationInfo = currentActivity.Call<AndroidJavaObject>("getApplicationInfo");

			// Builds the internal files path by appending /files to the application's data
			// directory.
			SecureStoragePath = applicationInfo.Get<string>("dataDir") + "/files";

			AndroidJavaObject empty = new AndroidJavaObject("java.lang.String", string.Empty);
			// Passes an empty Java string as the directory type argument to getExternalFilesDir.
			AndroidJavaObject extertalDir = currentActivity.Call<AndroidJavaObject>("getExternalFilesDir", empty);
			LargeStoragePath = extertalDir.Call<string>("getAbsolutePath");

			Debug.Log("SecureStoragePath: " + SecureStoragePath + " LargeStoragePath:" + LargeStoragePath);

			InitAlternativeSecureStoragePath();
		}

		private static void InitAlternativeSecureStoragePath()
		{
			try
			{ 
				IntPtr contextWrapperCls = AndroidJNI.FindClass("android/content/ContextWrapper");
				IntPtr getFilesDirMethodId = AndroidJNIHelper.GetMethodID(contextWrapperCls, "getFilesDir", "()Ljava/io/File;");
				using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						// The method ID comes from ContextWrapper, which the activity inherits, so
						// calling it on the activity returns its files directory as a File.
						IntPtr dataDir = AndroidJNI.CallObjectMethod(currentActivity.GetRawObject(), getFilesDirMethodId, new jvalue[] {});

						IntPtr fileCls = AndroidJNI.FindClass("java/io/File");
						IntPtr getAbsolutPathMethodId = AndroidJNIHelper.GetMethodID(fileCls, "getAbsolutePath", "()Ljava/lang/String;");

						AlternativeSecureStoragePath = AndroidJNI.CallStringMethod(dataDir, getAbsolutPathMethodId, new jvalue[] {});
					}
				}

			}
			catch(Exception e)
			{
				Log.Warning("STORAGE PATH : FAILED TO ACCESS ALTERNATIVE SECURE STORAGE PATH ", e.ToString());
			}
		}
	}
}
