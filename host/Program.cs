// The start: plays the Unity player's part. Loads the first scene ("Init"), then reads commands from standard
// input, one a line, runs frames on the engine stand-in and prints what a player would see (see Game.Command).
// Saves (PlayerPrefs, career) go to $FOODTRUCK_DATA, else ./save under the working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			// Saves go to the folder in FOODTRUCK_DATA when it is set, else to save under the
			// working directory. Game takes it before Start, so the first scene already loads from
			// there.
			var game = new Game(Environment.GetEnvironmentVariable("FOODTRUCK_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "save"));
			game.Start();
			// With redirected input each command is echoed after "> ", so the output reads as a
			// transcript. Typed commands are not echoed.
			bool echo = Console.IsInputRedirected;
			string line;
			// Stops on the quit command, on a quit the game requests itself (see Quit), or at end
			// of input.
			while (!game.Quit && (line = Console.ReadLine()) != null)
			{
				// Blank lines and lines starting with '#' run no frames and are not echoed, so
				// scripts can hold comments.
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				if (echo) Console.WriteLine("> " + line.Trim());
				Console.Write(game.Command(line));
				Console.Out.Flush();
			}
			return 0;
		}
	}

	/// <summary>The player's side: frame stepping, taps, drags, rubs, keys, scene loads and reading the screen.
	/// Tests drive the same methods. Each input command ends with <see cref="SettleSeconds"/> of frames.</summary>
	public class Game
	{
		public static float SettleSeconds = 0.1f;
		/// <summary>
		/// True after the quit command, or once the game has requested an application quit.
		/// </summary>
		public bool Quit { get { return quit || Application.quitRequested; } }
		bool quit;

		/// <summary>Fresh engine (Engine.Reset), saves in dataFolder, every scene and prefab registered.</summary>
		public Game(string dataFolder)
		{
			// Reset comes first because it drops the prefabs; Scenes.Register must run after it to
			// make them again.
			Engine.Reset();
			if (dataFolder != null) Application.persistentDataPath = dataFolder;
			Scenes.Register();
		}

		/// <summary>Loads the first scene and runs until it has started.</summary>
		public void Start(string scene = "Init") { SceneManager.LoadScene(scene); Wait(SettleSeconds); }

		/// <summary>Runs one command line; returns what it prints ("" for most).</summary>
		public string Command(string line)
		{
			List<string> w = Split(line.Trim());
			if (w.Count == 0) return "";
			string cmd = w[0].ToLowerInvariant();
			try
			{
				switch (cmd)
				{
					// Need returns null when there are enough words, so ?? falls through to the
					// action. tap and load join the remaining words, so their names need no
					// quotes.
					case "tap": return Need(w, 2) ?? Tap(Rest(w, 1));
					case "drag":
						// drag takes exactly two names, so a name with a space must be quoted:
						// drag "MilkSlot 1" "Plate 1".
						if (w.Count != 3) return "usage: drag NAME NAME (quote names with spaces)\n";
						return Drag(w[1], w[2]);
					// The last word is the seconds and the words between are the name. With fewer
					// than three words Need gives the usage text.
					case "rub": return Need(w, 3) ?? Rub(Rest(w, 1, 1), Num(w[w.Count - 1]));
					// Without a number, wait runs one second of frames.
					case "wait": Wait(w.Count > 1 ? Num(w[1]) : 1f); return "";
					case "key": return Need(w, 2) ?? Key(w[1]);
					case "show": return w.Count > 1 ? Show(Rest(w, 1)) : Show();
					case "load": return Need(w, 2) ?? Load(Rest(w, 1));
					case "quit": quit = true; return "";
					default: return "unknown command: " + cmd + " (tap, drag, rub, wait, key, show, load, quit)\n";
				}
			}
			catch (FormatException) { return "not a number in: " + line + "\n"; }
		}

		/// <summary>
		/// Only rub needs three words, so n == 3 picks its usage text.
		/// </summary>
		static string Need(List<string> w, int n) { return w.Count >= n ? null : "usage: " + w[0] + (n == 3 ? " NAME SECONDS" : " NAME") + "\n"; }
		/// <summary>
		/// Joins the words from `from` on, minus the last `dropLast`, with single spaces: [rub,
		/// Warmer, 1, 3] with from 1 and dropLast 1 gives "Warmer 1".
		/// </summary>
		static string Rest(List<string> w, int from, int dropLast = 0) { return string.Join(" ", w.Skip(from).Take(w.Count - from - dropLast)); }
		/// <summary>
		/// Invariant culture, so "0.5" parses the same under any system locale. A bad number throws
		/// FormatException, which Command turns into a message.
		/// </summary>
		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		/// <summary>
		/// Splits on whitespace outside double quotes. The quotes are dropped and may sit inside a
		/// word. "" alone yields an empty word, because `any` records that quotes were seen.
		/// </summary>
		static List<string> Split(string s)
		{
			var parts = new List<string>();
			var cur = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char c in s)
			{
				if (c == '"') { quoted = !quoted; any = true; }
				else if (char.IsWhiteSpace(c) && !quoted) { if (any || cur.Length > 0) parts.Add(cur.ToString()); cur.Clear(); any = false; }
				else cur.Append(c);
			}
			if (any || cur.Length > 0) parts.Add(cur.ToString());
			return parts;
		}

		// ---------- finding objects ----------

		/// <summary>The first active object (hierarchy order, scenes in load order) called `name`, or whose path ends
		/// with `name` when it holds a '/'; with includeInactive, an inactive one if no active one matches.</summary>
		public GameObject Find(string name, bool includeInactive = false)
		{
			// Every match is listed first, so an inactive one can serve as the fallback.
			var all = Engine.LiveObjects().Where(g => Matches(g, name)).ToList();
			return all.FirstOrDefault(g => g.activeInHierarchy) ?? (includeInactive ? all.FirstOrDefault() : null);
		}
		static bool Matches(GameObject g, string name)
		{
			if (!name.Contains("/")) return g.name == name;
			// Both sides start with '/', so a name only matches whole trailing path segments. A
			// leading '/' in the name is trimmed, so it does not pin the match to the root.
			return ("/" + PathOf(g)).EndsWith("/" + name.TrimStart('/'));
		}
		static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

		// ---------- input ----------

		public void Wait(float seconds) { Engine.Run(seconds); }
		void Frame() { Engine.Step(); }

		/// <summary>Button or Toggle (on it or a parent): clicks it if interactable; else a mouse press and release
		/// on the object's position (its collider's centre).</summary>
		public string Tap(string name)
		{
			GameObject g = Find(name);
			if (g == null) return "no active object named " + name + "\n";
			// The object's own Button comes first, then its own Toggle, then the nearest one on a
			// parent.
			Selectable ui = g.GetComponent<Button>() ?? g.GetComponent<Toggle>() ?? g.GetComponentInParent<Button>() ?? (Selectable)g.GetComponentInParent<Toggle>();
			// An object with a Collider2D is always tapped with the mouse, even when it also holds
			// a Button.
			if (ui != null && g.GetComponent<Collider2D>() == null)
			{
				// Frames still run, so a refused tap advances time like any other command.
				if (!ui.isActiveAndEnabled || !ui.IsInteractable()) { Wait(SettleSeconds); return name + " is not interactable\n"; }
				Frame();
				if (ui is Button b) b.Press(); else ((Toggle)ui).Press();
				Wait(SettleSeconds);
				return "";
			}
			Vector2 p = ScreenPos(g);
			// Up, down, up, one frame each, so the press and the release fall in separate frames.
			Input.SetMouse(p, false); Frame();
			Input.SetMouse(p, true); Frame();
			Input.SetMouse(p, false); Frame();
			Wait(SettleSeconds);
			return "";
		}

		/// <summary>Presses on the first object, moves over 0.4 s to the second, releases there.</summary>
		public string Drag(string from, string to)
		{
			GameObject a = Find(from), b = Find(to);
			if (a == null) return "no active object named " + from + "\n";
			if (b == null) return "no active object named " + to + "\n";
			Vector2 pa = ScreenPos(a), pb = ScreenPos(b);
			Input.SetMouse(pa, false); Frame();
			Input.SetMouse(pa, true); Frame();
			// The moves span 0.4 s of frames, with at least 2 steps; at a 1/60 s step that is 24.
			int n = Math.Max(2, (int)Math.Round(0.4f / Engine.FrameStep));
			for (int i = 1; i <= n; i++) { Input.SetMouse(Vector2.Lerp(pa, pb, (float)i / n), true); Frame(); }
			// The button is held for one frame on the target before the release.
			Frame();
			Input.SetMouse(pb, false); Frame();
			Wait(SettleSeconds);
			return "";
		}

		/// <summary>Presses on the object and circles around it (radius 0.35 inch, two turns a second: wiping,
		/// chopping, mixing) for the given seconds, then releases on it.</summary>
		public string Rub(string name, float seconds)
		{
			GameObject g = Find(name);
			if (g == null) return "no active object named " + name + "\n";
			Vector2 c = ScreenPos(g);
			// Radius in pixels is 0.35 × dpi. When dpi is unknown, 100 is assumed, which gives 35
			// px.
			float r = 0.35f * (Screen.dpi > 0 ? Screen.dpi : 100f);
			Input.SetMouse(c, false); Frame();
			Input.SetMouse(c, true); Frame();
			// At least one frame of circling, even for 0 seconds.
			int n = Math.Max(1, (int)Math.Round(seconds / Engine.FrameStep));
			for (int i = 1; i <= n; i++)
			{
				// Two turns a second: after 0.25 s the angle is π, which is half a turn.
				float a = i * Engine.FrameStep * 2f * Mathf.PI * 2f;
				// (sin a, 1 − cos a) traces a circle of radius r centred r above c. The path
				// starts on c and passes through it each turn; at half a turn it is 2r above c.
				Input.SetMouse(c + new Vector2(Mathf.Sin(a), 1f - Mathf.Cos(a)) * r, true);
				Frame();
			}
			// Back on the centre for one held frame, then released there.
			Input.SetMouse(c, true); Frame();
			Input.SetMouse(c, false); Frame();
			Wait(SettleSeconds);
			return "";
		}

		public string Key(string key)
		{
			// KeyCode names match regardless of case. One frame sees the press.
			if (!Enum.TryParse(key, true, out KeyCode k)) return "unknown key: " + key + "\n";
			Input.PressKey(k); Frame();
			Wait(SettleSeconds);
			return "";
		}

		/// <summary>Loads a scene in place of the loaded ones (DontDestroyOnLoad objects stay).</summary>
		public string Load(string scene)
		{
			// Only registered scenes load; an unknown name gives a message and runs no frames.
			if (!Engine.HasScene(scene)) return "no scene named " + scene + "\n";
			SceneManager.LoadScene(scene);
			Wait(SettleSeconds);
			return "";
		}

		static Vector2 ScreenPos(GameObject g)
		{
			Camera cam = Camera.main;
			Collider2D col = g.GetComponent<Collider2D>();
			// The collider's centre is used first, because a collider can be offset from its
			// object (see the big customer's box).
			Vector3 world = col != null ? col.bounds.center : g.transform.position;
			// Without a main camera, the world position is used as the screen position.
			return cam != null ? cam.WorldToScreenPoint(world) : world;
		}

		// ---------- reading the screen ----------

		/// <summary>Loaded scenes (* = active), every visible Text as "NAME: text", the sounds playing (a source muted, or whose mixer group is, plays unheard, so it is left out).</summary>
		public string Show()
		{
			var o = new StringBuilder();
			Scene act = SceneManager.GetActiveScene();
			var names = new List<string>();
			for (int i = 0; i < SceneManager.sceneCount; i++) { Scene s = SceneManager.GetSceneAt(i); names.Add(s.name + (s == act ? "*" : "")); }
			o.Append("scenes: ").Append(string.Join(", ", names)).Append('\n');
			// A Text is listed only when it is enabled, not blank, and under no fully transparent
			// CanvasGroup.
			foreach (GameObject g in Engine.LiveObjects())
				foreach (Text t in g.GetComponents<Text>())
					if (t.isActiveAndEnabled && !string.IsNullOrWhiteSpace(t.text) && Visible(g))
						o.Append(g.name).Append(": ").Append(OneLine(t.text)).Append('\n');
			var sounds = Engine.LiveObjects().SelectMany(g => g.GetComponents<AudioSource>())
				.Where(a => a.isPlaying && a.audibleVolume > 0f).Select(a => a.clip.name + (a.loop ? " (loop)" : "")).ToList();
			o.Append("sounds: ").Append(sounds.Count == 0 ? "-" : string.Join(", ", sounds)).Append('\n');
			return o.ToString();
		}

		static bool Visible(GameObject g)
		{
			// An enabled CanvasGroup at alpha 0 or below, on the object or any ancestor, hides it.
			// A disabled group never does.
			for (Transform t = g.transform; t != null; t = t.parent)
				foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>()) if (cg.enabled && cg.alpha <= 0f) return false;
			return true;
		}
		static string OneLine(string s) { return s.Replace("\r", "").Replace("\n", " | "); }
		/// <summary>
		/// Up to two decimals with no trailing zeros: 2.5 gives "2.5", and 1.004 gives "1".
		/// </summary>
		static string FormatNumber(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
		static string FormatVector(Vector3 v) { return "(" + FormatNumber(v.x) + ", " + FormatNumber(v.y) + ", " + FormatNumber(v.z) + ")"; }
		static string FormatColor(Color c) { return "(" + FormatNumber(c.r) + ", " + FormatNumber(c.g) + ", " + FormatNumber(c.b) + ", " + FormatNumber(c.a) + ")"; }
		static string NameOrNone(UnityEngine.Object o) { return o == null ? "none" : o.name; }

		/// <summary>The object (first active, else first inactive of that name): state, transform, components, children.</summary>
		public string Show(string name)
		{
			GameObject g = Find(name, true);
			if (g == null) return "no object named " + name + "\n";
			var o = new StringBuilder();
			Transform tr = g.transform;
			// Three cases: active; switched on but under an inactive parent; or switched off
			// itself.
			o.Append(PathOf(g)).Append(g.activeInHierarchy ? " (active" : g.activeSelf ? " (inactive parent" : " (inactive")
				.Append(", scene ").Append(g.scene.name).Append(")\n");
			o.Append("  position ").Append(FormatVector(tr.position)).Append(" rotation ").Append(FormatVector(tr.eulerAngles)).Append(" scale ").Append(FormatVector(tr.localScale)).Append('\n');
			foreach (Component c in g.GetComponents<Component>())
			{
				string d = Describe(c);
				if (d != null) o.Append("  ").Append(d).Append('\n');
			}
			if (tr.childCount > 0)
			{
				var kids = new List<string>();
				foreach (Transform k in tr) kids.Add(k.name + (k.gameObject.activeSelf ? "" : " (off)"));
				o.Append("  children: ").Append(string.Join(", ", kids)).Append('\n');
			}
			return o.ToString();
		}

		static string Describe(Component c)
		{
			// A disabled Behaviour or Renderer gets a "(disabled)" suffix.
			string off = c is Behaviour b && !b.enabled ? " (disabled)" : c is Renderer r && !r.enabled ? " (disabled)" : "";
			switch (c)
			{
				// RectTransform is tested before Transform because it is one. A plain Transform
				// returns null, as position, rotation and scale are already printed.
				case RectTransform rt: return "RectTransform anchoredPosition " + FormatVector(rt.anchoredPosition) + " size " + FormatVector(rt.rect.size);
				case Transform _: return null;
				case Text t: return "Text \"" + OneLine(t.text) + "\"" + off;
				case Image i: return "Image sprite " + NameOrNone(i.sprite) + (i.fillAmount < 1f ? " fill " + FormatNumber(i.fillAmount) : "") + " color " + FormatColor(i.color) + off;
				case Button bt: return "Button" + (bt.IsInteractable() ? " interactable" : " not interactable") + off;
				case Toggle tg: return "Toggle " + (tg.isOn ? "on" : "off") + (tg.IsInteractable() ? "" : " not interactable") + off;
				case Slider sl: return "Slider value " + FormatNumber(sl.value) + off;
				case Scrollbar sb: return "Scrollbar value " + FormatNumber(sb.value) + off;
				case ScrollRect sr: return "ScrollRect position (" + FormatNumber(sr.horizontalNormalizedPosition) + ", " + FormatNumber(sr.verticalNormalizedPosition) + ")" + off;
				case CanvasGroup cg: return "CanvasGroup alpha " + FormatNumber(cg.alpha) + (cg.interactable ? "" : " not interactable") + off;
				case SpriteRenderer s: return "SpriteRenderer sprite " + NameOrNone(s.sprite) + " color " + FormatColor(s.color) + " order " + s.sortingOrder + off;
				case Animator a:
					return "Animator state " + (a.currentState ?? "none") + " time " + FormatNumber(a.currentNormalizedTime) + " speed " + FormatNumber(a.speed)
						+ string.Concat(a.Parameters.Select(kv => " " + kv.Key + "=" + kv.Value)) + off;
				case AudioSource au: return "AudioSource " + NameOrNone(au.clip) + (au.isPlaying ? " playing" : " stopped") + (au.loop ? " loop" : "") + " volume " + FormatNumber(au.volume) + off;
				case ParticleSystem ps: return "ParticleSystem " + (ps.isPlaying ? "playing" : "stopped");
				case BoxCollider2D bc: return "BoxCollider2D size " + FormatVector(bc.size) + off;
				case Camera cam: return "Camera size " + FormatNumber(cam.orthographicSize) + off;
				default: return c.GetType().Name + off;
			}
		}
	}
}
