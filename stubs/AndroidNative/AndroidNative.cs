// Stand-in for Stan's Android Native plug-in: preloader, dialogs, permissions and app start on a
// device that shows nothing. State is kept for tests; a dialog or permission request waits until
// the test or host answers it.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	public static T Instance
	{
		get
		{
			if (!instance)
			{
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}

public class AndroidNativeUtility : SA_Singleton<AndroidNativeUtility>
{
	/// <summary>Whether the preloader is showing, and the title it shows.</summary>
	public static bool preloaderShown;
	public static string preloaderTitle;
	/// <summary>Packages the scripts asked the device to start.</summary>
	public static readonly List<string> startedApps = new List<string>();
	public static void ShowPreloader(string title, string message)
	{
		preloaderShown = true;
		preloaderTitle = title;
	}
	public static void HidePreloader() => preloaderShown = false;
	public void StartApplication(string packageName) => startedApps.Add(packageName);
}

public enum AndroidDialogResult { YES, NO, NEUTRAL, CLOSED, RATED, REMIND, DECLINED }

public class AndroidMessage
{
	/// <summary>The dialog last shown; it waits until <see cref="Answer"/> is called.</summary>
	public static AndroidMessage shown;
	public string title, message;
	public event Action<AndroidDialogResult> ActionComplete;
	public static AndroidMessage Create(string title, string message) => shown = new AndroidMessage { title = title, message = message };
	public void Answer(AndroidDialogResult result = AndroidDialogResult.CLOSED)
	{
		if (shown == this) shown = null;
		ActionComplete?.Invoke(result);
	}
}

namespace AndroidNative
{
	public enum AN_ManifestPermission { WRITE_EXTERNAL_STORAGE, READ_EXTERNAL_STORAGE, CAMERA, GET_ACCOUNTS }

	public class AN_GrantPermissionsResult
	{
		public readonly Dictionary<AN_ManifestPermission, bool> RequestedPermissionsState = new Dictionary<AN_ManifestPermission, bool>();
	}

	public class PermissionsManager : SA_Singleton<PermissionsManager>
	{
		/// <summary>Permissions the user granted; a test sets them.</summary>
		public static readonly HashSet<AN_ManifestPermission> granted = new HashSet<AN_ManifestPermission>();
		/// <summary>The permissions of the request that waits for the user's answer, or null.</summary>
		public static AN_ManifestPermission[] asked;
		public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted;
		public static bool IsPermissionGranted(AN_ManifestPermission permission) => granted.Contains(permission);
		public void RequestPermissions(params AN_ManifestPermission[] permissions) => asked = permissions;
		/// <summary>The user answers the waiting request.</summary>
		public static void Answer(bool grant)
		{
			var result = new AN_GrantPermissionsResult();
			foreach (AN_ManifestPermission p in asked ?? new AN_ManifestPermission[0])
			{
				if (grant) granted.Add(p);
				result.RequestedPermissionsState[p] = grant;
			}
			asked = null;
			ActionPermissionsRequestCompleted?.Invoke(result);
		}
	}
}
