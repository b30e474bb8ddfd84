// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): a
// device with no packages installed unless a test installs them. Calls return defaults or blank
// objects and never throw; the package manager lists the installed packages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Package names installed on the device; a test may add some.</summary>
		public static readonly List<string> installedPackages = new List<string>();
		/// <summary>The intents the scripts started (share sheets and the like): their action, type, package and extras.</summary>
		public static readonly List<Dictionary<string, object>> startedActivities = new List<Dictionary<string, object>>();
		readonly string kind;
		readonly object value;
		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { kind = className; }
		AndroidJavaObject(string kind, object value) { this.kind = kind; this.value = value; }

		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "getPackageManager": return Make<T>("PackageManager", null);
				case "getInstalledPackages": return Make<T>("List", installedPackages.ConvertAll(p => new AndroidJavaObject("PackageInfo", p)));
				case "getLaunchIntentForPackage":
					if (!installedPackages.Contains(args[0] as string)) return default(T);
					var launch = new AndroidJavaObject("Intent", args[0]);
					launch.extras["package"] = args[0];
					return (T)(object)launch;
				case "size": return value is List<AndroidJavaObject> list ? (T)(object)list.Count : Blank<T>();
				case "get": return value is List<AndroidJavaObject> items ? (T)(object)items[(int)args[0]] : Blank<T>();
				case "setAction": case "setType": case "setPackage": case "putExtra":
					extras[methodName == "putExtra" ? args[0].ToString() : methodName.Substring(3).ToLowerInvariant()] = args[args.Length - 1];
					return (T)(object)this;
			}
			return Blank<T>();
		}
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "startActivity" && args[0] is AndroidJavaObject intent) startedActivities.Add(new Dictionary<string, object>(intent.extras));
		}
		public T Get<T>(string fieldName) => fieldName == "packageName" && kind == "PackageInfo" ? (T)value : Blank<T>();
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(string) ? (T)(object)fieldName : Blank<T>();
		public T CallStatic<T>(string methodName, params object[] args) => methodName == "createChooser" ? (T)args[0] : Blank<T>();
		public void CallStatic(string methodName, params object[] args) { }
		public void Set<T>(string fieldName, T val) { }
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }

		static T Make<T>(string kind, object value) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(kind, value) : default(T);
		static T Blank<T>() => typeof(T) == typeof(string) ? (T)(object)string.Empty
			: typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() => 0;
	}
}
