// The tests' one helper: a server stand-in shared by all tests, a fresh engine for each test, and
// objects made with their components the way a scene would hold them.
using System;
using System.Linq;
using System.Reflection;
using AndroidNative;
using Facebook.Unity;
using GameServer;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
	protected static readonly Server server = new Server();

	static World() => Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.url);

	protected World(string scene = "")
	{
		server.Clear();
		Loop.Reset(scene);
		AndroidJavaObject.installedPackages.Clear();
		AndroidJavaObject.startedActivities.Clear();
		PermissionsManager.granted.Clear();
		PermissionsManager.asked = null;
		AndroidMessage.shown = null;
		AndroidNativeUtility.preloaderShown = false;
		AndroidNativeUtility.startedApps.Clear();
		OneSignal.posted.Clear();
		Advertisement.ready = false;
		FB.Reset();
		Advertisement.shown = 0;
		AndroidInAppPurchaseManager.Reset();
		GooglePlayConnection.Reset();
		GooglePlayManager.Reset();
		Vungle.Reset();
		AN_PoupsProxy.shown.Clear();
		AppsFlyer.events.Clear();
		soundBtn.mute = false;
		Make<mGameManager>();
		Make<emailManager>();
		Make<AudioManager>(a => a.allAudio = new AudioClip[9], null, typeof(AudioSource));
		Loop.Frame();
	}

	/// <summary>Makes a child object under <paramref name="parent"/>.</summary>
	protected static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>Makes an object holding <typeparamref name="T"/>, sets it up as the inspector would, then activates it.</summary>
	protected static T Make<T>(Action<T> setup = null, string name = null, params Type[] others) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name, others.Where(t => t == typeof(RectTransform)).ToArray());
		go.SetActive(false);
		foreach (Type t in others.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>Makes an inactive object, as a scene holds a hidden window.</summary>
	protected static GameObject Hidden(string name, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.SetActive(false);
		return go;
	}

	/// <summary>Finds or makes the objects along a "a/b/c" path under <paramref name="root"/>; the last one gets the components.</summary>
	protected static GameObject Path(GameObject root, string path, params Type[] components)
	{
		Transform t = root.transform;
		string[] parts = path.Split('/');
		for (int i = 0; i < parts.Length; i++)
			t = t.Find(parts[i]) ?? Child(t.gameObject, parts[i], i == parts.Length - 1 ? components : new Type[0]).transform;
		return t.gameObject;
	}

	/// <summary>Makes an object holding one UI component and hands that component back.</summary>
	protected static T Ui<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name, typeof(RectTransform), typeof(T)).GetComponent<T>();

	/// <summary>Makes a prefab: an asset outside the scene that Instantiate copies into it.</summary>
	protected static GameObject Prefab(string name, params Type[] components) => Loop.Prefab(new GameObject(name, components));

	/// <summary>Makes the in-app browser that the persistent managers hold.</summary>
	protected static mWebView Browser() => Make<mWebView>(w =>
	{
		w.closeBtn = Ui<UnityEngine.UI.Button>("close");
		w.toolbar = Hidden("toolbar");
		w.textCountdown = Ui<UnityEngine.UI.Text>("countdown");
	});

	/// <summary>Makes an object with a tag and a layer, as a collider in the scene would have.</summary>
	protected static GameObject Tagged(string tag, string layer = "Default", params Type[] components)
	{
		var go = new GameObject(tag, components) { tag = tag };
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	/// <summary>Gives each unset public GameObject or UI field of a scene object a hidden object, and each empty sprite array blank sprites, as the scene would hold them.</summary>
	protected static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			object v = f.GetValue(c);
			if (v is Object o && o) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, Hidden(f.Name, typeof(RectTransform)));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace == "UnityEngine.UI")
				f.SetValue(c, new GameObject(f.Name, typeof(RectTransform), f.FieldType).GetComponent(f.FieldType));
			else if (f.FieldType == typeof(Sprite[]) && (v == null || ((Sprite[])v).All(x => x == null)))
				f.SetValue(c, Enumerable.Range(0, 12).Select(i => new Sprite()).ToArray());
		}
		return c;
	}

	protected static string Scene => SceneManager.GetActiveScene().name;
}
