// Stand-in for UnityEngine's Input (mouse and keys set by the host, OnMouse* messages sent to the Collider2D under
// the mouse as Unity's SendMouseEvents does), Screen, orthographic Camera and 2D colliders. No rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static Vector3 mouse;
		static bool button, wasButton, down, up;
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static GameObject hover, pressed;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		// ---- set by the host (stand-in only) ----
		/// <summary>Mouse position in screen pixels and left-button state, seen from the next frame on.</summary>
		public static void SetMouse(Vector2 screenPosition, bool pressedButton) { mouse = screenPosition; button = pressedButton; }
		/// <summary>The key reads as pressed (GetKeyDown) during the next frame only.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		internal static void Reset() { mouse = Vector3.zero; button = wasButton = down = up = false; pendingKeys.Clear(); keys.Clear(); hover = pressed = null; }

		internal static void Frame()
		{
			down = button && !wasButton; up = !button && wasButton; wasButton = button;
			keys = pendingKeys; pendingKeys = new HashSet<KeyCode>();
			GameObject hit = HitTest(mouse);
			if (down) { if (hit != null) { pressed = hit; Send(hit, "OnMouseDown"); } }
			else if (!button)
			{
				if (pressed != null)
				{
					GameObject p = pressed; pressed = null;
					if (p == hit) Send(p, "OnMouseUpAsButton");
					Send(p, "OnMouseUp");
				}
			}
			else if (pressed != null) Send(pressed, "OnMouseDrag");
			if (hit == hover) { if (hit != null) Send(hit, "OnMouseOver"); }
			else
			{
				if (hover != null) Send(hover, "OnMouseExit");
				if (hit != null) { Send(hit, "OnMouseEnter"); Send(hit, "OnMouseOver"); }
			}
			hover = hit;
		}

		internal static void EndFrame() { keys.Clear(); }

		static void Send(GameObject g, string message) { if (g != null && g.activeInHierarchy) Engine.SendMessage(g, message, null); }

		/// <summary>The collider under a screen point: the enabled, active Collider2D containing it with the smallest
		/// world z (nearest the camera); among equal z the one created last.</summary>
		public static GameObject HitTest(Vector2 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector3 world = cam.ScreenToWorldPoint(screen);
			Collider2D best = null;
			foreach (Collider2D c in Engine.Live<Collider2D>())
			{
				if (!c.OverlapPoint(world)) continue;
				if (best == null || c.transform.position.z < best.transform.position.z - 1e-5f ||
					(Math.Abs(c.transform.position.z - best.transform.position.z) <= 1e-5f && c.id > best.id)) best = c;
			}
			return best == null ? null : best.gameObject;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static float dpi { get; set; }
		public static bool fullScreen { get; set; }
		internal static void Reset() { width = 1280; height = 720; dpi = 160f; fullScreen = false; }
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		float aspectOverride = -1f;
		public RenderTexture targetTexture { get; set; }

		/// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] all = Engine.Live<Camera>().ToArray();
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}
		public float aspect { get { return aspectOverride > 0 ? aspectOverride : pixelRect.width / pixelRect.height; } set { aspectOverride = value; } }
		public Rect pixelRect { get { return targetTexture != null ? new Rect(0, 0, targetTexture.width, targetTexture.height) : new Rect(0, 0, Screen.width, Screen.height); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect; float h = orthographicSize * 2f, w = h * aspect;
			var local = new Vector3(((p.x - r.x) / r.width - 0.5f) * w, ((p.y - r.y) / r.height - 0.5f) * h, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect; float h = orthographicSize * 2f, w = h * aspect;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / w + 0.5f) * r.width + r.x, (local.y / h + 0.5f) * r.height + r.y, local.z);
		}
		/// <summary>Draws nothing: a target texture just takes the background colour.</summary>
		public void Render() { if (targetTexture != null) targetTexture.fill = backgroundColor; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual bool OverlapPoint(Vector2 point) { return false; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return Math.Abs(l.x - offset.x) <= size.x / 2f && Math.Abs(l.y - offset.y) <= size.y / 2f;
		}
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}
}
