using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the sounds and the music by name (a SoundsName constant = the name of an AudioClip).
/// Init creates the object "Sounds" that survives scene loads: its AudioSourceGenerator (path "Sounds")
/// adds one AudioSource for each clip that Resources holds under "Sounds/", found here by clip name.
/// Music (names starting with "music_") plays one at a time, with fades. SoundVolume and MusicVolume
/// are in decibels (0 on, -80 off), the exposed volumes of the groups Sound and Music of the mixer asset
/// (Resources "Mixer") that every sound plays through (a copy too: CopyAudioSource), and saved in PlayerPrefs.
/// </summary>
public static class SoundsManager
{
	public const string ObjectName = "Sounds";
	public const string SoundsPath = "Sounds";
	const string SoundVolumeKey = "SoundVolume";
	const string MusicVolumeKey = "MusicVolume";
	const string MusicPrefix = "music_";
	public const string MixerPath = "Mixer";
	const float MinVolume = -80f;

	/// <summary>Sounds that repeat until they are stopped (music always does).</summary>
	static readonly string[] loopSounds =
	{
		SoundsName.background_amusementpark, SoundsName.background_beach, SoundsName.background_menu,
		SoundsName.background_mountains, SoundsName.background_park, SoundsName.countdown,
		SoundsName.milk_start, SoundsName.salad_chopping, SoundsName.client_walk_1, SoundsName.client_walk_2,
		SoundsName.toaster_fry_start, SoundsName.roll_fry, SoundsName.sausage_fry, SoundsName.prepare_frying_pan
	};

	static GameObject soundsObject;
	static Fader fader;
	static AudioMixer mixer;
	static readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
	static readonly HashSet<string> missing = new HashSet<string>();
	static float soundVolume;
	static float musicVolume;
	static string currentMusic;

	public static float SoundVolume
	{
		get
		{
			Init();
			return soundVolume;
		}
		set
		{
			Init();
			soundVolume = Mathf.Clamp(value, MinVolume, 0f);
			PlayerPrefs.SetFloat(SoundVolumeKey, soundVolume);
			ApplyVolumes();
		}
	}

	public static float MusicVolume
	{
		get
		{
			Init();
			return musicVolume;
		}
		set
		{
			Init();
			musicVolume = Mathf.Clamp(value, MinVolume, 0f);
			PlayerPrefs.SetFloat(MusicVolumeKey, musicVolume);
			ApplyVolumes();
		}
	}

	/// <summary>Creates the sounds object once (again if it was destroyed) and loads the saved volumes.</summary>
	public static void Init()
	{
		if (soundsObject != null) return;

		soundsObject = new GameObject(ObjectName);
		Object.DontDestroyOnLoad(soundsObject);
		AudioSourceGenerator generator = soundsObject.AddComponent<AudioSourceGenerator>();
		generator.path = SoundsPath;
		mixer = Resources.Load<AudioMixer>(MixerPath);
		// Index 0 is taken without a check, so the mixer must have groups named Sound and Music.
		generator.group = mixer.FindMatchingGroups("Sound")[0];
		AudioMixerGroup musicGroup = mixer.FindMatchingGroups("Music")[0];
		generator.Create();
		fader = soundsObject.AddComponent<Fader>();

		// A rebuilt sounds object has new sources, so entries and music state from an earlier
		// object are dropped.
		sources.Clear();
		currentMusic = null;
		foreach (AudioSource source in soundsObject.GetComponentsInChildren<AudioSource>())
		{
			// Only the first source for each clip name is kept; later duplicates are skipped.
			if (source.clip == null || sources.ContainsKey(source.clip.name)) continue;
			string name = source.clip.name;
			source.playOnAwake = false;
			source.loop = IsMusic(name) || System.Array.IndexOf(loopSounds, name) >= 0;
			if (IsMusic(name)) source.outputAudioMixerGroup = musicGroup;
			sources.Add(name, source);
		}

		// Saved values are clamped again, so a stored value outside -80..0 still loads as a valid
		// level.
		soundVolume = Mathf.Clamp(PlayerPrefs.GetFloat(SoundVolumeKey, 0f), MinVolume, 0f);
		musicVolume = Mathf.Clamp(PlayerPrefs.GetFloat(MusicVolumeKey, 0f), MinVolume, 0f);
		ApplyVolumes();
	}

	public static AudioSource GetSoundSource(string name)
	{
		Init();
		AudioSource source;
		if (name != null && sources.TryGetValue(name, out source) && source != null) return source;
		// A missing name is warned about only once, because the missing set remembers it. A null
		// name gives null without any warning.
		if (name != null && missing.Add(name)) Debug.LogWarning("SoundsManager: no sound " + name);
		return null;
	}

	public static void PlaySound(string name)
	{
		if (IsMusic(name))
		{
			// Music played as a sound switches at once: with zero durations, the old music stops
			// and the new one is at full level straight away.
			PlayMusicFade(name, 0f, 0f);
			return;
		}
		AudioSource source = GetSoundSource(name);
		if (source != null) source.Play();
	}

	public static void StopSound(string name)
	{
		AudioSource source = GetSoundSource(name);
		if (source == null) return;
		fader.Cancel(source);
		// Once stopped, this music no longer counts as the one playing, so the next PlayMusicFade
		// does not fade it out.
		if (name == currentMusic) currentMusic = null;
		source.Stop();
	}

	public static bool IsPlayingSound(string name)
	{
		AudioSource source = GetSoundSource(name);
		return source != null && source.isPlaying;
	}

	/// <summary>Gives target the clip and settings of source (a sound object's own copy of a sound).</summary>
	public static void CopyAudioSource(AudioSource source, AudioSource target)
	{
		if (source == null || target == null) return;
		target.clip = source.clip;
		target.outputAudioMixerGroup = source.outputAudioMixerGroup;
		target.playOnAwake = false;
		target.loop = source.loop;
		target.pitch = source.pitch;
		target.volume = source.volume;
	}

	/// <summary>
	/// Starts music name fading in over fadeIn seconds while the music playing before fades out over fadeOut
	/// seconds and stops. The same music already playing goes on. Nothing starts while the music is off.
	/// </summary>
	public static void PlayMusicFade(string name, float fadeIn, float fadeOut)
	{
		Init();
		// While the music is off, currentMusic also keeps its old name.
		if (musicVolume <= MinVolume) return;

		if (currentMusic != null && currentMusic != name)
		{
			AudioSource previous = GetSoundSource(currentMusic);
			if (previous != null && previous.isPlaying) fader.FadeTo(previous, 0f, fadeOut, true);
		}
		currentMusic = name;

		AudioSource source = GetSoundSource(name);
		if (source == null) return;
		if (!source.isPlaying)
		{
			// A source that is not playing starts from level 0 so it rises from silence. One
			// already playing (even one fading out) fades from its current level, and the Cancel
			// inside FadeTo drops its pending stop.
			fader.SetLevel(source, 0f);
			source.Play();
		}
		fader.FadeTo(source, 1f, fadeIn, false);
	}

	/// <summary>Stops every music at once.</summary>
	public static void StopMusic()
	{
		Init();
		foreach (KeyValuePair<string, AudioSource> pair in sources)
		{
			if (!IsMusic(pair.Key) || pair.Value == null) continue;
			fader.Cancel(pair.Value);
			if (pair.Value.isPlaying) pair.Value.Stop();
		}
		currentMusic = null;
	}

	static bool IsMusic(string name)
	{
		return name != null && name.StartsWith(MusicPrefix);
	}

	static void ApplyVolumes()
	{
		mixer.SetFloat(SoundVolumeKey, soundVolume);
		mixer.SetFloat(MusicVolumeKey, musicVolume);
	}

	/// <summary>Fades music sources on the sounds object, frame by frame.</summary>
	public class Fader : MonoBehaviour
	{
		class Fade
		{
			public AudioSource source;
			public float from;
			public float to;
			public float duration;
			public float time;
			public bool stop;
			public float Level
			{
				// Example: from 0 to 1 over 2 seconds, at time 0.5 the level is 0.25. A duration
				// of 0 gives `to` at once.
				get { return duration > 0f ? Mathf.Lerp(from, to, time / duration) : to; }
			}
		}

		readonly List<Fade> fades = new List<Fade>();
		readonly Dictionary<AudioSource, float> levels = new Dictionary<AudioSource, float>();

		public float GetLevel(AudioSource source)
		{
			Fade fade = fades.Find(f => f.source == source);
			if (fade != null) return fade.Level;
			float level;
			// A source with no fade and no recorded level counts as full (1).
			return levels.TryGetValue(source, out level) ? level : 1f;
		}

		public void SetLevel(AudioSource source, float level)
		{
			Cancel(source);
			levels[source] = level;
			source.volume = level;
		}

		/// <summary>Moves the source's level to `to` over `duration` seconds, then stops it if `stop`.</summary>
		public void FadeTo(AudioSource source, float to, float duration, bool stop)
		{
			float from = GetLevel(source);
			Cancel(source);
			Fade fade = new Fade { source = source, from = from, to = to, duration = duration, stop = stop };
			// A duration of zero or less is never queued. It is applied as finished at once, which
			// also stops the source when `stop` is set.
			if (duration > 0f)
			{
				fades.Add(fade);
			}
			Apply(fade, duration <= 0f);
		}

		public void Cancel(AudioSource source)
		{
			fades.RemoveAll(f => f.source == source);
			levels.Remove(source);
		}

		void Apply(Fade fade, bool end)
		{
			float level = end ? fade.to : fade.Level;
			fade.source.volume = level;
			if (!end) return;
			fades.Remove(fade);
			if (fade.stop)
			{
				fade.source.Stop();
				levels.Remove(fade.source);
			}
			else
			{
				levels[fade.source] = level;
			}
		}

		void Update()
		{
			// The loop runs backwards because Apply can remove the current entry from the list.
			for (int i = fades.Count - 1; i >= 0; i--)
			{
				Fade fade = fades[i];
				// A destroyed source compares equal to null in Unity, so its fade is simply
				// dropped.
				if (fade.source == null)
				{
					fades.RemoveAt(i);
					continue;
				}
				fade.time += Time.deltaTime;
				Apply(fade, fade.time >= fade.duration);
			}
		}
	}
}
