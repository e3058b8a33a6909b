/*
 * Classifies the device as phone or tablet by its screen diagonal in inches, computed once and
 * cached. The first read of type asks Android's DisplayMetrics through Unity's Java bridge for
 * pixel counts and per-axis dpi. It derives the diagonal, compares it with 7 inches, stores the
 * result in _type and logs it. On any other platform the fetch returns at once, ScreenSizeInch
 * stays at its default 0 and the device counts as a phone. Any exception thrown during the fetch
 * also yields Phone.
 */
using UnityEngine;
using System;


namespace Alsanor.Futurama
{
    public static class DeviceInfo
    {
        /// <summary>
        /// The comparison is strictly greater, so a screen of exactly 7.0 inches counts as a phone.
        /// </summary>
        private const float TABLET_MIN_SCREEN_SIZE_INCH = 7.0f;

        /// <summary>
        /// Holds None, the enum default, until type is first read; any other value means the lookup
        /// has already run.
        /// </summary>
        private static DeviceType _type;

        public enum DeviceType
        {
            None,
            Phone,
            Tablet
        }

        /// <summary>
        /// Static properties with protected setters, so only this class or a subclass can change
        /// them; they keep their last values between fetches.
        /// </summary>
        public class DisplayMetricsAndroid
        {
            public static float Density { get; protected set; }
            public static int DensityDPI { get; protected set; }
            public static int HeightPixels { get; protected set; }
            public static int WidthPixels { get; protected set; }
            public static float ScaledDensity { get; protected set; }
            public static float XDPI { get; protected set; }
            public static float YDPI { get; protected set; }
       
            public static float ScreenSizeInch { get; protected set; }

            public static void FetchMetricsAndroid()
            {

                if (Application.platform != RuntimePlatform.Android)
                    return;

                // The using blocks release each Java reference when the block ends. The Java
                // class, field and method names must match the Android API exactly, or the bridge
                // throws.
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (var androidClass = new AndroidJavaClass("android.util.DisplayMetrics"))
                using (var metrics = new AndroidJavaObject("android.util.DisplayMetrics"))
                using (var unityPlayerInstance = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (var windowManager = unityPlayerInstance.Call<AndroidJavaObject>("getWindowManager"))
                using (var defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
                {

                    // getMetrics fills the passed DisplayMetrics object in place, so the fields
                    // below are read from that same object afterwards.
                    defaultDisplay.Call("getMetrics", metrics);
               
                    Density = metrics.Get<float>("density");
                    DensityDPI = metrics.Get<int>("densityDpi");
                    HeightPixels = metrics.Get<int>("heightPixels");
                    WidthPixels = metrics.Get<int>("widthPixels");
                    ScaledDensity = metrics.Get<float>("scaledDensity");
                    XDPI = metrics.Get<float>("xdpi");
                    YDPI = metrics.Get<float>("ydpi");

                    //screen size in inch

                    if (XDPI > 0f && YDPI > 0f && HeightPixels > 0f && WidthPixels > 0f)
                    {
                        // The int pixel count divided by the float dpi gives float division.
                        // Example: 1080 px at 420 dpi is about 2.57 in; 1920 px at 420 dpi is
                        // about 4.57 in.
                        var widthInInch = WidthPixels / XDPI;
                        var heightInInch = HeightPixels / YDPI;

                        //use Pythagoras if x and y defined
                        ScreenSizeInch = Mathf.Sqrt((widthInInch * widthInInch) + (heightInInch * heightInInch));
                    }
                }
            }
        }


        static DeviceInfo()
        {
            
        }

        public static DeviceType type
        {
            // The result is cached, so the Java calls and the logging happen only while _type is
            // still None.
            get
            { if (_type == DeviceType.None)
                {
                    try
                    {
                        DisplayMetricsAndroid.FetchMetricsAndroid();

                        _type = DisplayMetricsAndroid.ScreenSizeInch > TABLET_MIN_SCREEN_SIZE_INCH ? DeviceType.Tablet : DeviceType.Phone;

                        Log.InfoFormat("DEVICE INFO : HEIGH_PIXELS = {0}, WIDTH_PIXELS = {1}, " +
                            "XDPI = {2}, YDPI = {3}, SCREEN_SIZE_INCH = {4}",
                            DisplayMetricsAndroid.HeightPixels, DisplayMetricsAndroid.WidthPixels,
                            DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI, DisplayMetricsAndroid.ScreenSizeInch);
                    }
                    catch(Exception e)
                    {
                        // Only the exception message is logged, and Phone is chosen so that type
                        // never returns None after a failed lookup.
                        Log.Warning("DEVICE INFO: FAILED TO DETERMINE SCREEN SIZE FROM JAVA CODE -> USING PHONE, " +
                            "EXCEPTION: " + e.Message, string.Empty);
                        _type = DeviceType.Phone;
                    }

                    Log.InfoFormat("DEVICE INFO : DEVICE TYPE = {0}", _type);
                }

                return _type;
            }
        }
    }
}
