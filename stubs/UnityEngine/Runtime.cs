// Stand-in for the Unity engine's runtime services: Time, Application, PlayerPrefs, Screen, Debug,
// Input and SceneManager. State lives in memory; what a device would do is recorded for tests to read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get => Loop.step; set => Loop.step = value; }
		/// <summary>
		/// This equals the scaled deltaTime here, unlike Unity, where unscaledDeltaTime ignores
		/// timeScale.
		/// </summary>
		public static float unscaledDeltaTime => deltaTime;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Game time stands in for real time, so this value is scaled by timeScale and moves only
		/// when Advance runs. Unity measures wall-clock time here.
		/// </summary>
		public static float realtimeSinceStartup => time;
		public static float timeSinceLevelLoad => time - levelStart;
		public static int frameCount { get; private set; }
		internal static float levelStart;
		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = levelStart = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Application
	{
		/// <summary>The URLs the scripts opened, in order.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>How many times the scripts asked to quit.</summary>
		public static int quitCount;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static string version => "5.0.4";
		public static string persistentDataPath { get; private set; } = NewFolder();
		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}
		public static void Quit()
		{
			quitCount++;
			Debug.Log("Application.Quit");
		}
		static string NewFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
		internal static void Reset()
		{
			openedUrls.Clear();
			quitCount = 0;
			Directory.Delete(persistentDataPath, true);
			persistentDataPath = NewFolder();
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Save does nothing, and values live only in memory for the life of the process. Unity
		/// writes them to disk.
		/// </summary>
		public static void Save() { }
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
		public static float dpi => 320f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.Error.WriteLine(e);
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input state a test or the host sets; keys and buttons pressed or released last one frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		/// <summary>The fingers on the screen; a test or the host sets them.</summary>
		public static readonly List<Touch> fingers = new List<Touch>();
		public static Touch[] touches => fingers.ToArray();
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static int touchCount => fingers.Count;
		public static Touch GetTouch(int index) => fingers[index];
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
		public static bool GetKey(string name) => GetKey(Key(name));
		public static bool GetKeyUp(string name) => GetKeyUp(Key(name));
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		static KeyCode Key(string name) => Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}
		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			fingers.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static string active = string.Empty;
		static readonly List<string> indexes = new List<string>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => new Scene { name = active, buildIndex = Index(active) };
		public static void LoadScene(string sceneName)
		{
			Debug.Log("LoadScene " + sceneName);
			Loop.nextScene = sceneName;
		}
		/// <summary>
		/// Build indexes here are the order in which scene names were first asked for, not Unity's
		/// build settings. An index not yet seen throws.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) => LoadScene(indexes[sceneBuildIndex]);
		static int Index(string name)
		{
			if (!indexes.Contains(name)) indexes.Add(name);
			return indexes.IndexOf(name);
		}
		internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
	}
}
