// Stand-in for UnityEngine's renderers, sprites, textures, materials and fonts (plain state, no drawing), audio
// (AudioSource keeps play state and time, no sound), Animator (named states with clip lengths, events and exit
// transitions the host defines) and ParticleSystem (play state only).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material shared;
		[NonSerialized] bool ownsMaterial;
		public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
		/// <summary>This renderer's own copy of its material (made on first use, as Unity does).</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial) { shared = shared != null ? new Material(shared) : new Material("Sprites-Default"); ownsMaterial = true; }
				return shared;
			}
			set { shared = value; ownsMaterial = true; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		internal Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}


	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { w = width; h = height; }
		Color[] Pixels { get { return pixels ?? (pixels = new Color[w * h]); } }
		public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) Pixels[y * w + x] = c; }
		/// <summary>Copies from RenderTexture.active, which holds only the colour the camera cleared it with.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color fill = RenderTexture.active != null ? RenderTexture.active.fill : Color.black;
			for (int y = 0; y < (int)source.height; y++) for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, fill);
		}
		/// <summary>
		/// Does nothing here. In Unity, Apply uploads the pixels set so far to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public enum RenderTextureFormat { ARGB32 = 0 }

	public sealed class RenderTexture : Texture
	{
		internal Color fill = Color.black;
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { w = width; h = height; }
		/// <summary>
		/// Always returns true without allocating anything. Unity creates the hardware texture at
		/// this point.
		/// </summary>
		public bool Create() { return true; }
	}

	public sealed class Sprite : Object
	{
		Texture2D texture;
		Rect rect;
		float pixelsPerUnit;
		Vector2 pivotN;
		public Bounds bounds
		{
			get
			{
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
				return new Bounds(new Vector3((0.5f - pivotN.x) * size.x, (0.5f - pivotN.y) * size.y, 0f), size);
			}
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivotN = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		/// <summary>Stand-in only: a blank placeholder sprite of the given size in pixels (100 pixels = 1 unit).</summary>
		public static Sprite Placeholder(string name, int width = 100, int height = 100)
		{
			Sprite s = Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}

	public sealed class Font : Object
	{
		public int lineHeight = 18;
		public Font() { name = "Arial"; }
		public Font(string name) { this.name = name; }
		internal static readonly Font Default = new Font();
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>Stand-in only: a silent clip with a name and a length in seconds.</summary>
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	/// <summary>Plays nothing; keeps clip, settings and the play position (unscaled time × pitch).</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		public AudioMixerGroup outputAudioMixerGroup;
		[NonSerialized] bool playing;
		[NonSerialized] float position;
		public bool isPlaying { get { return playing; } }
		public float time { get { return position; } set { position = value; } }
		/// <summary>Stand-in only: the level heard, the source's volume through its mixer group.</summary>
		public float audibleVolume { get { return outputAudioMixerGroup != null ? volume * outputAudioMixerGroup.Gain : volume; } }

		public void Play()
		{
			if (!enabledState) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			position = 0f; playing = clip != null;
		}
		public void Stop() { playing = false; position = 0f; }
		public void Pause() { playing = false; }
		internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
		internal override void EngineDisable() { Stop(); }
		internal override void Tick(float dt)
		{
			if (!playing || clip == null) return;
			position += dt * Math.Abs(pitch);
			if (position < clip.length) return;
			if (loop && clip.length > 0f) position %= clip.length;
			else Stop();
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash, shortNameHash;
		public float length, normalizedTime, speed;
		public bool loop;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullPathHash || h == shortNameHash; }
	}

	/// <summary>A state machine without a controller asset: the host declares clips (name, length, loop, exit
	/// transition, animation events); unknown states play as 1 s clips. Time runs with Time.deltaTime × speed.</summary>
	public sealed class Animator : Behaviour
	{
		public sealed class Clip
		{
			public string name, next;
			public float length = 1f;
			public bool loop;
			public readonly List<(float time, string function)> events = new List<(float, string)>();
		}

		internal Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>Entry state, played whenever the animator is enabled (first clip added, unless set).</summary>
		public string defaultState;
		public float speed = 1f;
		[NonSerialized] string state;
		[NonSerialized] float normalized;
		[NonSerialized] bool stopped, fresh;

		/// <summary>Stand-in only: declares a state's clip; `next` is played when it ends (exit-time transition).</summary>
		public Clip AddClip(string name, float length = 1f, bool loop = false, string next = null)
		{
			var c = new Clip { name = name, length = length, loop = loop, next = next };
			clips[name] = c;
			if (defaultState == null) defaultState = name;
			if (state == null && enabledState) Play(defaultState, 0, 0f);
			return c;
		}
		/// <summary>Stand-in only: an animation event; `function` is sent to the object's scripts at that clip time.</summary>
		public void AddEvent(string clip, float time, string function)
		{
			if (!clips.ContainsKey(clip)) AddClip(clip);
			clips[clip].events.Add((time, function));
		}
		/// <summary>Stand-in only: the current state's name.</summary>
		public string currentState { get { return state; } }
		public float currentNormalizedTime { get { return normalized; } }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			stopped = false;
			if (float.IsNegativeInfinity(normalizedTime)) { if (stateName == state) return; normalizedTime = 0f; }
			state = stateName; normalized = normalizedTime; fresh = true;
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string n = clips.Keys.FirstOrDefault(k => StringToHash(k) == stateNameHash || StringToHash("Base Layer." + k) == stateNameHash);
			Play(n ?? "#" + stateNameHash, layer, normalizedTime);
		}
		public void Stop() { stopped = true; }
		public void Update(float deltaTime) { Advance(deltaTime * speed); }
		internal override void Tick(float dt) { if (!stopped) Advance(Time.deltaTime * speed); }
		internal override void EngineEnable() { if (defaultState != null) Play(defaultState, 0, 0f); }

		void Advance(float dt)
		{
			if (state == null) return;
			Clip c = clips.TryGetValue(state, out Clip x) ? x : null;
			float len = c != null && c.length > 0f ? c.length : 1f, before = normalized, after = normalized + dt / len;
			normalized = after;
			bool wasFresh = fresh;
			fresh = false;
			if (c == null) return;
			if (c.events.Count > 0 && after > before)
				for (int k = (int)Math.Floor(before); k <= (c.loop ? (int)Math.Floor(after) : 0); k++)
					foreach (var e in c.events.ToArray())
					{
						float at = k + e.time / len;
						if ((at > before || (wasFresh && at == before)) && at <= after && state == c.name) gameObject.SendMessage(e.function);
					}
			if (c.next != null && normalized >= 1f && state == c.name) Play(c.next, 0, 0f);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Clip c = state != null && clips.TryGetValue(state, out Clip x) ? x : null;
			return new AnimatorStateInfo
			{
				fullPathHash = StringToHash("Base Layer." + state), shortNameHash = StringToHash(state ?? ""),
				length = c != null ? c.length : 1f, normalizedTime = normalized, speed = speed, loop = c != null && c.loop,
			};
		}

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		/// <summary>Stand-in only: the parameters set so far.</summary>
		public IReadOnlyDictionary<string, object> Parameters { get { return parameters; } }

		/// <summary>Stable 32-bit FNV-1a hash of the name.</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char ch in name) { h ^= ch; h *= 16777619; }
			return (int)h;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop = true;
		[NonSerialized] bool playing;
		[NonSerialized] float startTime;
		public bool isPlaying { get { return playing && gameObject.activeInHierarchy && (loop || Time.time - startTime < duration); } }
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>A mixer asset: its groups, each with its volume exposed as the parameter named after it ("Sound" → "SoundVolume"), in decibels.</summary>
	public class AudioMixer : Object
	{
		internal readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
		/// <summary>Stand-in only: the asset as made in the editor, with these groups.</summary>
		public AudioMixer(params string[] groupNames)
		{
			foreach (string g in groupNames) { groups.Add(new AudioMixerGroup(g, this)); parameters[g + "Volume"] = 0f; }
		}
		public bool SetFloat(string name, float value) { if (!parameters.ContainsKey(name)) return false; parameters[name] = value; return true; }
		public AudioMixerGroup[] FindMatchingGroups(string subPath) { return groups.FindAll(g => g.name.Contains(subPath)).ToArray(); }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; private set; }
		internal AudioMixerGroup(string name, AudioMixer mixer) { this.name = name; audioMixer = mixer; }
		/// <summary>Stand-in only: the group's volume as a factor (0 dB → 1, -80 dB → 0).</summary>
		internal float Gain
		{
			get { float db; return !audioMixer.parameters.TryGetValue(name + "Volume", out db) ? 1f : db <= -80f ? 0f : (float)Math.Pow(10.0, db / 20.0); }
		}
	}
}
