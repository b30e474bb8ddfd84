// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour. It keeps the engine's bookkeeping (hierarchy, active state, messages) and nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		static int nextId;
		int id = ++nextId;
		internal void Renew() { id = ++nextId; destroyed = false; }
		string objectName = string.Empty;
		public virtual string name { get => objectName; set => objectName = value; }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other) || other == null && IsNull(this);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public int GetInstanceID() => id;

		public static void Destroy(Object obj, float t = 0f) => Loop.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Loop.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This marks the root of the target's hierarchy, so the whole tree survives a scene
			// load. Unity instead warns when it is given a child rather than a root object.
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Loop.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Loop.Clone(original, null, null, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Loop.Clone(original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Loop.Clone(original, position, rotation, parent);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Loop.objects.ToList())
			{
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				found.AddRange(go.components.Where(c => c && type.IsInstanceOfType(c)));
			}
			return found.ToArray();
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, asset;
		bool active = true;
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Loop.objects.Add(this);
			Component t = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			t.gameObject = this;
			components.Add(t);
			foreach (Type type in types.Where(type => type != typeof(RectTransform))) AddComponent(type);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool isStatic { get; set; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Loop.ActiveChanged(this, !was);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform.ToRect();
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Loop.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => c && c.GetType().Name == type);
		public T[] GetComponents<T>() => components.Where(c => c is T && c).Cast<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Loop.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public bool CompareTag(string tag) => this.tag == tag;
		/// <summary>
		/// The options argument is ignored. A message that no method receives passes silently here,
		/// whereas Unity logs an error for RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Loop.Message(this, methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => Loop.Message(this, methodName, null);
		/// <summary>
		/// Options are ignored here too, so no error is logged when nothing in the tree receives
		/// the message, unlike Unity with RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (GameObject g in Loop.Tree(this).Where(g => g.activeInHierarchy).ToList()) Loop.Message(g, methodName, parameter);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] path = name.Trim('/').Split('/');
				GameObject root = Loop.objects.FirstOrDefault(g => g && g.transform.parent == null && g.activeInHierarchy && g.name == path[0]);
				Transform t = root ? root.transform.Find(string.Join("/", path.Skip(1))) : null;
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Loop.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => Loop.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Loop.objects.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awake, started;
		public GameObject gameObject { get => go; internal set { go = value; } }
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public bool CompareTag(string tag) => go.tag == tag;
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, parameter);
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (awake && go.activeInHierarchy) Loop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => on && go && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Loop.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Loop.Find(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Loop.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) => Loop.Stop(this, c => c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => Loop.Stop(this, c => c.Holds(routine));
		public void StopCoroutine(Coroutine routine) => Loop.Stop(this, c => c == routine);
		public void StopAllCoroutines() => Loop.Stop(this, c => true);

		public void Invoke(string methodName, float time) => Loop.invokes.Add(new Loop.Pending(this, methodName, Time.time + time, -1));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Loop.invokes.Add(new Loop.Pending(this, methodName, Time.time + time, repeatRate));
		public void CancelInvoke() => Loop.invokes.RemoveAll(p => p.owner == this);
		public void CancelInvoke(string methodName) => Loop.invokes.RemoveAll(p => p.owner == this && p.method == methodName);
		public bool IsInvoking(string methodName) => Loop.invokes.Any(p => p.owner == this && p.method == methodName);

		public static void print(object message) => Debug.Log(message);
		public bool useGUILayout { get; set; } = true;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		/// <summary>
		/// Progress is only ever 0 or 1 here, whereas Unity reports values in between while an
		/// operation runs.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.method = method;
			stack.Push(routine);
		}
		internal bool Holds(IEnumerator routine) => stack.Contains(routine);
	}
}
