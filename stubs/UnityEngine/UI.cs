// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems) and UnityEvent (UnityEngine.Events): widget
// state only (text, colour, sprite, toggle, values), no layout or drawing. LayoutUtility sizes text roughly
// (0.5 × fontSize a character, fontSize × lineSpacing a line).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Listeners added with AddListener; on Instantiate they are copied, re-bound to the clone's objects.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();
		public void RemoveAllListeners() { calls.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
	}

}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	public struct TextGenerationSettings
	{
		public Font font;
		public Color color;
		public int fontSize;
		public float lineSpacing, scaleFactor;
		public TextAnchor textAnchor;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize, resizeTextMaxSize;
		public Vector2 generationExtents, pivot;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}

}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}


	public class Text : MaskableGraphic, ILayoutElement
	{
		public string text = "";
		public Font font = Font.Default;
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public TextAnchor alignment;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize = 10, resizeTextMaxSize = 40;

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			// scaleFactor is fixed at 1 here, while Unity takes it from the canvas.
			return new TextGenerationSettings
			{
				font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, scaleFactor = 1f, textAnchor = alignment,
				horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow, resizeTextForBestFit = resizeTextForBestFit,
				resizeTextMinSize = resizeTextMinSize, resizeTextMaxSize = resizeTextMaxSize, generationExtents = extents,
				pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
			};
		}

		float CharWidth { get { return fontSize * 0.5f; } }
		public float preferredWidth { get { return (text ?? "").Split('\n').Max(l => l.Length) * CharWidth; } }
		public float preferredHeight
		{
			get
			{
				float width = rectTransform != null ? rectTransform.rect.width : 0f;
				int lines = 0;
				foreach (string l in (text ?? "").Split('\n'))
					lines += horizontalOverflow == HorizontalWrapMode.Wrap && width > 0f ? Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / width)) : 1;
				return lines * fontSize * lineSpacing;
			}
		}
	}

	public interface ILayoutElement { float preferredWidth { get; } float preferredHeight { get; } }

	public static class LayoutUtility
	{
		public static float GetPreferredWidth(RectTransform rect) { return rect.GetComponents<ILayoutElement>().Select(e => e.preferredWidth).DefaultIfEmpty(0f).Max(); }
		public static float GetPreferredHeight(RectTransform rect) { return rect.GetComponents<ILayoutElement>().Select(e => e.preferredHeight).DefaultIfEmpty(0f).Max(); }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		/// <summary>Interactable, and every CanvasGroup on it and its parents (up to one ignoring parent groups) allows it.</summary>
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					stop |= g.ignoreParentGroups;
				}
				if (stop) break;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>What a click does: onClick when active and interactable.</summary>
		public void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		bool on;
		/// <summary>Setting a new value shows or hides `graphic` (the check mark) and fires onValueChanged.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				// This stub switches the check mark through enabled and has no ToggleGroup. Unity
				// keeps the graphic enabled, cross-fades its alpha instead, and also reports the
				// change to the toggle's group.
				if (graphic != null) graphic.enabled = value;
				onValueChanged.Invoke(value);
			}
		}
		/// <summary>What a click does: toggles when active and interactable.</summary>
		public void Press() { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		float v;
		public float value
		{
			get { return v; }
			set { float n = Mathf.Clamp01(value); if (n == v) return; v = n; onValueChanged.Invoke(v); }
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue, maxValue = 1f;
		float v;
		public float value
		{
			get { return v; }
			set
			{
				float n = Mathf.Clamp(value, minValue, maxValue);
				if (n == v) return;
				v = n; onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public Scrollbar verticalScrollbar;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		[NonSerialized] bool pressed, dragging, sent;
		[NonSerialized] Vector2 pressAt, dragFrom, last;
		[NonSerialized] float barValue;

		RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }
		float Range(int axis)
		{
			if (content == null || View == null) return 0f;
			return axis == 0 ? content.rect.width - View.rect.width : content.rect.height - View.rect.height;
		}
		/// <summary>0 = content's left edge at the view's left, 1 = right edges aligned (moves content.anchoredPosition).</summary>
		public float horizontalNormalizedPosition
		{
			get { float r = Range(0); return content == null || r == 0f ? 0f : -content.anchoredPosition.x / r; }
			set { if (content == null) return; Vector2 p = content.anchoredPosition; p.x = -value * Range(0); content.anchoredPosition = p; }
		}
		/// <summary>1 = top, 0 = bottom.</summary>
		public float verticalNormalizedPosition
		{
			// This stub reads only content.anchoredPosition against the size difference and gives
			// 0 when the sizes are equal. Unity measures content and view bounds, and when the
			// content is no taller than the view it gives 1 or 0, depending on which bottom edge
			// is lower.
			get { float r = Range(1); return content == null || r == 0f ? 0f : 1f - content.anchoredPosition.y / r; }
			set { if (content == null) return; Vector2 p = content.anchoredPosition; p.y = (1f - value) * Range(1); content.anchoredPosition = p; }
		}
		public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } }

		/// <summary>Stand-in for the EventSystem's drag and ScrollRect's LateUpdate: a press inside the view (UI as on an
		/// overlay canvas: screen point = world point) drags the content with the mouse, within its range unless
		/// Unrestricted; else a new scrollbar value moves it. Once at the start and whenever the content has moved,
		/// the scrollbar follows and onValueChanged is sent.</summary>
		void LateUpdate()
		{
			if (content == null) return;
			bool down = Input.GetMouseButton(0);
			if (down && !pressed)
			{
				Vector3 local = View.InverseTransformPoint(Input.mousePosition);
				Rect r = View.rect;
				dragging = local.x >= r.x && local.x <= r.max.x && local.y >= r.y && local.y <= r.max.y;
				pressAt = Input.mousePosition;
				dragFrom = content.anchoredPosition;
			}
			pressed = down;
			dragging &= down;
			if (dragging)
			{
				Vector2 d = (Vector2)Input.mousePosition - pressAt;
				Vector2 p = dragFrom + new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
				// Elastic clamps here just like Clamped, and inertia is ignored. In Unity an
				// elastic drag can pull the content past its range and it springs back afterwards,
				// and with inertia the content keeps moving after release.
				if (movementType != MovementType.Unrestricted)
					p = new Vector2(Mathf.Clamp(p.x, -Mathf.Max(Range(0), 0f), 0f), Mathf.Clamp(p.y, 0f, Mathf.Max(Range(1), 0f)));
				content.anchoredPosition = p;
			}
			else if (verticalScrollbar != null && verticalScrollbar.value != barValue) verticalNormalizedPosition = verticalScrollbar.value;
			if (sent && content.anchoredPosition == last) return;
			sent = true;
			last = content.anchoredPosition;
			if (verticalScrollbar != null) verticalScrollbar.value = barValue = verticalNormalizedPosition;
			onValueChanged.Invoke(normalizedPosition);
		}
	}

	public class RectMask2D : UIBehaviour { }
}
