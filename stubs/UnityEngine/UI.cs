// Stand-in for the Unity engine's UI components: they keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A copy made by Instantiate gets a new event: listeners added at run time stay with the original.</summary>
	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg)
		{
			foreach (UnityAction<T0> a in listeners.ToArray()) a(arg);
		}
	}
}

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		/// <summary>
		/// The pivot argument is ignored, so bounds stay centred on zero; Unity places the bounds
		/// according to the pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1f;
		public void SetAlpha(float value) => alpha = value;
		public float GetAlpha() => alpha;
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
		/// <summary>
		/// The alpha is set at once, whatever the duration; Unity fades to it over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => GetComponent<CanvasRenderer>()?.SetAlpha(alpha);
	}
	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		/// <summary>
		/// Setting overrideSprite here replaces sprite; in Unity it is a separate value that only
		/// stands in for sprite while it is set.
		/// </summary>
		public Sprite overrideSprite { get => sprite; set => sprite = value; }
		public float fillAmount { get; set; } = 1f;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 14;
	}

	public class Outline : UIBehaviour
	{
		public Color effectColor { get; set; } = Color.black;
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		float position;
		public float value
		{
			get => position;
			// Every set raises onValueChanged and the value is not clamped; Unity clamps to 0..1
			// and raises nothing when the value is unchanged.
			set
			{
				position = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public Image image => GetComponent<Image>();
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		protected TouchScreenKeyboard m_Keyboard;
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		string value = string.Empty;
		public string text
		{
			get => value;
			set
			{
				this.value = value ?? string.Empty;
				onValueChanged.Invoke(this.value);
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		bool on;
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}
	}
}

namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool isSupported => true;
		public string text { get; set; } = string.Empty;
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public class GUIStyle { }

	/// <summary>Immediate-mode GUI: a text field hands back what the user typed (a test sets it), else its text.</summary>
	public static class GUI
	{
		public static string typed;
		public static string TextField(Rect position, string text, int maxLength)
		{
			string value = typed ?? text;
			typed = null;
			return value.Length > maxLength ? value.Substring(0, maxLength) : value;
		}
	}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; }
	}
}
