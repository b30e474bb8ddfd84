// Stand-in for the Unity engine's physics and rendering components. Nothing is simulated or drawn:
// Rigidbody2D keeps velocity and forces but moves nothing, contacts are delivered by a test or the
// host with SendMessage, and Linecast/Raycast test a segment against the bounds of active colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size / 2;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		/// <summary>
		/// Only x and y are tested here, so a point off the plane in z still counts as inside.
		/// Unity's Bounds.Contains checks z as well.
		/// </summary>
		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		/// <summary>The sum of the continuous forces added.</summary>
		public Vector2 force { get; private set; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			// Force mode only adds to the running sum, which is never applied to velocity and
			// never cleared. Unity integrates added forces and clears them each physics step.
			if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		internal virtual Vector2 extent => new Vector2(0.5f, 0.5f);
		/// <summary>The box around the collider's shape, scaled and turned with its transform.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, min = Vector3.one * float.MaxValue, max = -min;
				foreach (Vector2 corner in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, -1), new Vector2(1, 1) })
				{
					Vector3 p = transform.position + transform.rotation * Vector3.Scale(s, offset + Vector2.Scale(corner, extent));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), 0);
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), 0);
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 extent => size / 2;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 extent => new Vector2(radius, radius);
	}

	public class Collider : Behaviour
	{
		public bool isTrigger { get; set; }
		/// <summary>
		/// These bounds are just the transform's position and lossy scale, ignoring the collider's
		/// shape and rotation. Unity's bounds follow the collider's shape.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class BoxCollider : Collider { }

	/// <summary>A contact, made by whoever delivers it (a test or the host).</summary>
	public class Collision2D
	{
		public Collision2D(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
		public Collider2D collider => gameObject.GetComponent<Collider2D>();
		public Rigidbody2D rigidbody => gameObject.GetComponent<Rigidbody2D>();
	}

	/// <summary>A 3D contact, made by whoever delivers it (a test or the host).</summary>
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public static class Physics2D
	{
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Linecast(start, end, -1);
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			// Each enabled collider, in find order, is sampled at 21 evenly spaced points (i / 20,
			// so 0, 0.05 … 1) from start to end. The first collider with a sample inside its
			// bounds wins, which need not be the nearest hit Unity returns. A collider thinner
			// than the gap between samples can be missed.
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
				for (int i = 0; i <= 20; i++)
				{
					Vector2 p = Vector2.Lerp(start, end, i / 20f);
					if (c.bounds.Contains(p)) return new RaycastHit2D { collider = c, point = p };
				}
			return new RaycastHit2D();
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics
	{
		/// <summary>Hits the first active collider whose bounds hold the ray's x and y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			// The ray's direction is ignored and only its origin is tested against each collider's
			// bounds, whereas Unity casts along the ray.
			Collider c = Object.FindObjectsOfType<Collider>().FirstOrDefault(k => k.enabled && k.bounds.Contains(ray.origin));
			hit = new RaycastHit { collider = c, point = ray.origin };
			return c;
		}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
		public int sortingOrder { get; set; }
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>The state last played.</summary>
		public string state { get; private set; }
		public float speed { get; set; } = 1f;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void Play(string stateName) => state = stateName;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve through its keys, evaluated by straight lines between them.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get; set; } = 1f;
		public float normalizedTime { get; set; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The clip last played.</summary>
		public string playing { get; private set; }
		public AnimationClip clip { get; set; } = new AnimationClip();
		public bool isPlaying => playing != null;
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
		public bool Play() => Play("default");
		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}
		public void Stop() => playing = null;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		float? fixedAspect;
		public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3((d.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (d.y / (2 * orthographicSize) + 0.5f) * Screen.height, d.z);
		}
	}
}
