// Stand-in for the Unity engine's player loop: the one static driver that runs frames on
// simulated time, delivers the engine's messages by reflection, steps coroutines and invokes,
// destroys objects at the end of the frame and switches scenes. Tests and the host call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Loop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		/// <summary>Callbacks of the device's plug-ins, delivered on the next frame as the engine delivers native messages.</summary>
		static readonly List<Action> later = new List<Action>();
		internal static string nextScene;
		/// <summary>The simulated length of one frame, in seconds.</summary>
		public static float step = 0.02f;
		/// <summary>Exceptions the scripts threw; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		internal sealed class Pending
		{
			public readonly MonoBehaviour owner;
			public readonly string method;
			public float at;
			public readonly float repeat;
			public Pending(MonoBehaviour owner, string method, float at, float repeat) { this.owner = owner; this.method = method; this.at = at; this.repeat = repeat; }
		}

		/// <summary>Destroys every object, clears time, prefs and recorded state, and makes <paramref name="scene"/> the active scene.</summary>
		public static void Reset(string scene = "")
		{
			// Objects go without OnDisable or OnDestroy messages here. In Unity, destroying a
			// scene's objects sends both.
			foreach (GameObject go in objects.ToList()) Kill(go, false);
			objects.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); errors.Clear(); later.Clear();
			nextScene = null;
			Time.Reset();
			Random.rng = new System.Random(1);
			PlayerPrefs.DeleteAll();
			Application.Reset();
			Input.Reset();
			SceneManager.active = scene;
		}

		/// <summary>Makes <paramref name="go"/> a prefab: an asset outside the scene that Instantiate copies into it.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in Tree(go).ToList())
			{
				g.asset = true;
				objects.Remove(g);
			}
			return go;
		}

		/// <summary>Runs frames for <paramref name="seconds"/> of simulated time.</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds - step / 2;
			while (Time.time < end) Frame();
		}

		/// <summary>Runs frames until <paramref name="done"/> holds or <paramref name="maxSeconds"/> pass; tells which.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
		{
			float end = Time.time + maxSeconds;
			while (!done())
			{
				if (Time.time >= end) return false;
				Frame();
			}
			return true;
		}

		internal static void Later(Action callback) => later.Add(callback);

		public static void Frame()
		{
			Time.Advance(step);
			foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
			{
				if (b.started || !b.isActiveAndEnabled) continue;
				b.started = true;
				Call(b, "Start");
			}
			foreach (Action a in later.ToList())
			{
				later.Remove(a);
				try { a(); } catch (Exception e) { Fail(e); }
			}
			// One FixedUpdate runs per frame, on the same simulated step as Update. Unity instead
			// runs FixedUpdate on its own fixed timestep, zero or more times per frame.
			Each("FixedUpdate");
			Resume(1);
			Each("Update");
			foreach (Pending p in invokes.Where(p => p.at <= Time.time).ToList())
			{
				if (!p.owner) { invokes.Remove(p); continue; }
				if (!p.owner.gameObject.activeInHierarchy) continue;
				if (p.repeat < 0) invokes.Remove(p); else p.at += Math.Max(p.repeat, step);
				Call(p.owner, p.method);
			}
			Resume(0);
			Each("LateUpdate");
			Resume(2);
			Input.EndFrame();
			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToList())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			if (nextScene != null)
			{
				string scene = nextScene;
				nextScene = null;
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(go, true);
				SceneManager.active = scene;
				Time.levelStart = Time.time;
				SceneManager.Loaded();
				foreach (MonoBehaviour b in Live().ToList()) Call(b, "OnLevelWasLoaded", SceneManager.GetActiveScene().buildIndex);
			}
		}

		static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => g && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => b && b.awake);
		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live().Where(b => b.enabled && b.started).ToList())
				if (b && b.isActiveAndEnabled) Call(b, message);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform c in root.transform.children.ToList())
				foreach (GameObject g in Tree(c.gameObject)) yield return g;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[key] = found;
		}

		/// <summary>Calls a message on one script if it has it; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = c is MonoBehaviour ? Find(c.GetType(), name) : null;
			if (m == null) return false;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
				if (result is IEnumerator routine) Start((MonoBehaviour)c, routine, null);
			}
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return true;
		}

		static void Fail(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		internal static void Message(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) if (c) Call(c, name, arg);
		}

		internal static void Wake(Component c)
		{
			if (c.awake) return;
			c.awake = true;
			if (!(c is Behaviour b)) return;
			Call(c, "Awake");
			if (b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (GameObject g in Tree(go).Where(g => nowActive ? g.activeInHierarchy : g.activeSelf).ToList())
				foreach (Component c in g.components.ToList())
				{
					if (!c || !(c is Behaviour b)) continue;
					if (!nowActive) { if (c.awake && b.enabled) Call(c, "OnDisable"); }
					else if (!c.awake) Wake(c);
					else if (b.enabled) Call(c, "OnEnable");
				}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine(owner, routine, method);
			routines.Add(c);
			if (owner.gameObject.activeInHierarchy) Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in routines.Where(c => c.owner == (object)owner && which(c)).ToList()) End(c);
		}

		static void End(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
		}

		static int Phase(object w) => w is WaitForFixedUpdate ? 1 : w is WaitForEndOfFrame ? 2 : 0;

		static void Resume(int phase)
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done || Phase(c.wait) != phase) continue;
				if (!c.owner) { End(c); continue; }
				if (!c.owner.gameObject.activeInHierarchy || (phase != 2 && c.frame >= Time.frameCount)) continue;
				object w = c.wait;
				bool ready = w is WaitForSeconds ? Time.time >= c.until - 1e-4f
					: w is Coroutine other ? other.done
					: w is WWW www ? www.isDone
					: !(w is AsyncOperation op) || op.isDone;
				if (ready) Advance(c);
			}
		}

		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			while (!c.done)
			{
				if (c.stack.Count == 0) { End(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Fail(e); End(c); return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
				return;
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) Kill(go, true);
			else if (obj is Component c && !(c is Transform)) KillComponent(c, true);
		}

		static void Kill(GameObject go, bool messages)
		{
			foreach (GameObject g in Tree(go).Reverse().ToList())
			{
				foreach (Component c in g.components.ToList()) KillComponent(c, messages);
				g.destroyed = true;
				objects.Remove(g);
			}
			go.transform.parentTransform?.children.Remove(go.transform);
		}

		static void KillComponent(Component c, bool messages)
		{
			if (c.destroyed) return;
			if (messages && c.awake && c is Behaviour b)
			{
				if (b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
			invokes.RemoveAll(p => p.owner == (object)c);
			foreach (Coroutine r in routines.Where(r => r.owner == (object)c).ToList()) End(r);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			if (parent != null) copy.transform.SetParent(parent, position.HasValue);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.SetActive(source.activeSelf);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.SetActive(false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			if (st is RectTransform sr) ((RectTransform)ct).sizeDelta = sr.sizeDelta;
			map[st] = ct;
			foreach (Component c in source.components.Skip(1))
			{
				// This is a shallow member-wise copy. Every field is copied, private and
				// non-serialized ones included, and referenced plain objects such as dictionaries
				// are shared with the original. Unity's Instantiate copies only serialized fields.
				var clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				clone.Renew();
				clone.gameObject = copy;
				clone.awake = clone.started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(ct, false);
				if (child.gameObject.activeSelf) cc.SetActive(true);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			// Only fields that reference objects of the copied tree are redirected to their
			// copies. UnityEvent fields are replaced by new empty events, so the copy loses every
			// listener, even those set in the editor. Unity's Instantiate copies those persistent
			// listeners.
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(v.GetType()));
					else if (v is IList l && v.GetType().IsGenericType)
					{
						var b = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in l) b.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						f.SetValue(c, b);
					}
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) b.SetValue(m, i);
						f.SetValue(c, b);
					}
				}
		}
	}
}
