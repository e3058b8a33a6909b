// Stand-in for Unity: the Android Java bridge — only the store's Java class (UnityBridge.cs) is here; every other use throws NotSupportedException.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal static NotSupportedException NotAvailable(string what) => new NotSupportedException(what + ": Android Java is not available here.");

		public AndroidJavaObject(string className, params object[] args) { throw NotAvailable("new AndroidJavaObject(" + className + ")"); }

		protected AndroidJavaObject() { }

		/// <summary>The static methods of the Java class, where this machine has the class.</summary>
		internal Func<string, object[], object> statics;

		public FieldType Get<FieldType>(string fieldName) => throw NotAvailable(fieldName);
		public FieldType GetStatic<FieldType>(string fieldName) => throw NotAvailable(fieldName);
		public void Call(string methodName, params object[] args) => throw NotAvailable(methodName);
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => throw NotAvailable(methodName);
		public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => statics != null ? (ReturnType)statics(methodName, args) : throw NotAvailable(methodName);
		public IntPtr GetRawObject() => throw NotAvailable("GetRawObject");
		/// <summary>
		/// This is empty here; in Unity, Dispose releases the reference to the Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			// This stub accepts only the store bridge class; Unity on Android loads any Java class
			// by name.
			if (className != com.alsanor.androidstore.UnityBridge.CLASS_NAME) throw NotAvailable("new AndroidJavaClass(" + className + ")");
			statics = com.alsanor.androidstore.UnityBridge.CallStatic;
		}
	}

	/// <summary>
	/// This struct has no fields here; Unity's jvalue holds one JNI argument value.
	/// </summary>
	public struct jvalue { }

	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) => throw AndroidJavaObject.NotAvailable("AndroidJNI.FindClass");
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => throw AndroidJavaObject.NotAvailable("AndroidJNI.CallObjectMethod");
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => throw AndroidJavaObject.NotAvailable("AndroidJNI.CallStringMethod");
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) => throw AndroidJavaObject.NotAvailable("AndroidJNIHelper.GetMethodID");
	}
}
