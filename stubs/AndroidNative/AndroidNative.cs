// Stand-in for Stan's Android Native plug-in: preloader, dialogs, permissions and app start on a
// device that shows nothing. State is kept for tests; a dialog or permission request waits until
// the test or host answers it.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	static bool destroyed;
	public static bool IsDestroyed => destroyed;
	protected virtual void OnDestroy() => destroyed = true;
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

public enum AndroidDialogTheme { ThemeDeviceDefaultDark, ThemeDeviceDefaultLight, ThemeHoloDark, ThemeHoloLight }

public class AN_PoupsProxy
{
	/// <summary>The messages shown, as "title: message".</summary>
	public static readonly List<string> shown = new List<string>();
	public static void showMessage(string title, string message, AndroidDialogTheme theme) => shown.Add(title + ": " + message);
}

/// <summary>Google Play billing: the store connects, but every purchase fails (unpaid) unless a test's own call sets <see cref="AndroidInAppPurchaseManager.pays"/>.</summary>
public class AndroidInAppPurchaseManager
{
	/// <summary>Whether the next purchases are paid; only a test sets it.</summary>
	public static bool pays;
	/// <summary>The SKUs bought and consumed, in order.</summary>
	public static readonly List<string> bought = new List<string>(), consumed = new List<string>();
	public static readonly AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();
	public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased;
	readonly List<string> products = new List<string>();
	public AndroidInventory Inventory { get; } = new AndroidInventory();

	public void AddProduct(string sku) => products.Add(sku);
	public void LoadStore() => ActionBillingSetupFinished?.Invoke(new BillingResult(true, "connected"));
	public void RetrieveProducDetails() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(true, "products"));
	/// <summary>Google Play answers on a later frame, once its purchase screen has closed.</summary>
	public void Purchase(string sku) => Loop.Later(() =>
	{
		if (!pays || !products.Contains(sku))
		{
			ActionProductPurchased?.Invoke(new BillingResult(false, "User canceled", 1));
			return;
		}
		bought.Add(sku);
		Inventory.owned.Add(sku);
		ActionProductPurchased?.Invoke(new BillingResult(true, "OK") { purchase = new GooglePurchaseTemplate { SKU = sku, OrderId = "GPA.0000-" + bought.Count } });
	});
	public void Consume(string sku)
	{
		consumed.Add(sku);
		Inventory.owned.Remove(sku);
	}
	public static void Reset()
	{
		pays = false;
		bought.Clear();
		consumed.Clear();
		Client.Inventory.owned.Clear();
		ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = null;
	}
}

public class AndroidInventory
{
	internal readonly List<string> owned = new List<string>();
	public bool IsProductPurchased(string sku) => owned.Contains(sku);
}

public class BillingResult
{
	public BillingResult(bool success, string message, int response = 0)
	{
		isSuccess = success;
		this.message = message;
		this.response = response;
	}
	public bool isSuccess { get; }
	public int response { get; }
	public string message { get; }
	public GooglePurchaseTemplate purchase { get; internal set; }
}

public class GooglePurchaseTemplate
{
	public string SKU, OrderId;
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public enum GP_ConnectionResultCode { SUCCESS, SIGN_IN_REQUIRED, NETWORK_ERROR, CANCELED }

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;
	public bool IsSuccess => code == GP_ConnectionResultCode.SUCCESS;
}

/// <summary>The Google Play games connection: Connect answers what a test set in <see cref="answer"/> (cancelled by default).</summary>
public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
	public static GP_ConnectionResultCode answer = GP_ConnectionResultCode.CANCELED;
	public static event Action ActionPlayerConnected, ActionPlayerDisconnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public void Connect()
	{
		if (answer == GP_ConnectionResultCode.SUCCESS) State = GPConnectionState.STATE_CONNECTED;
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { code = answer });
	}
	public void Disconnect()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		ActionPlayerDisconnected?.Invoke();
	}
	public static void Reset()
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		answer = GP_ConnectionResultCode.CANCELED;
		ActionPlayerConnected = ActionPlayerDisconnected = null;
		ActionConnectionResultReceived = null;
	}
}

public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GPAchievement
{
	public string Id, Name;
	public GPAchievementState State = GPAchievementState.STATE_REVEALED;
}

public class GooglePlayResult
{
	public bool IsSucceeded;
}

public class GP_AchievementResult : GooglePlayResult
{
	public string achievementId;
}

/// <summary>Google Play games achievements: the list a test sets; unlocking marks one unlocked.</summary>
public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static readonly List<GPAchievement> achievements = new List<GPAchievement>();
	/// <summary>Whether the achievements UI was shown.</summary>
	public static bool uiShown;
	public static event Action<GP_AchievementResult> ActionAchievementUpdated;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;
	public List<GPAchievement> Achievements => achievements;
	public void LoadAchievements() => ActionAchievementsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED });
	public GPAchievement GetAchievement(string id) => achievements.Find(a => a.Id == id);
	public void ShowAchievementsUI() => uiShown = true;
	public void UnlockAchievement(string id)
	{
		GPAchievement a = GetAchievement(id);
		if (a != null) a.State = GPAchievementState.STATE_UNLOCKED;
		ActionAchievementUpdated?.Invoke(new GP_AchievementResult { IsSucceeded = a != null, achievementId = id });
	}
	public static void Reset()
	{
		achievements.Clear();
		uiShown = false;
		ActionAchievementUpdated = null;
		ActionAchievementsLoaded = null;
	}
}

public static class SA_StatusBar
{
	public static string text;
}

public enum InstagramPostResult { OK, USER_CANCELLED, NO_APPLICATION_INSTALLED }

/// <summary>Share intents: each one is recorded as the device's share sheet would receive it.</summary>
public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "")
	{
		AndroidJavaObject.startedActivities.Add(new Dictionary<string, object> { { "caption", caption }, { "EXTRA_TEXT", message }, { "image", texture }, { "package", packageNamePattern } });
	}
}
