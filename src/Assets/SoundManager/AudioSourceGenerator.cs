/*
 * Adds one looping AudioSource per AudioClip loaded from the Resources folder at path, routed to
 * group and not played on awake. Create skips clips already held by a source on this object or its
 * children, and RemoveAll destroys each such source.
 */
using UnityEngine;

public class AudioSourceGenerator : MonoBehaviour
{
	public string path;
	public UnityEngine.Audio.AudioMixerGroup group;

	public void Create()
	{
		AudioClip[] clips = Resources.LoadAll<AudioClip>(path);

		if (clips == null) return;

		AudioSource[] sourcesList = gameObject.GetComponentsInChildren<AudioSource>();

		foreach (AudioClip clip in clips)
		{
			// Matching is by instance ID, so running Create again adds no duplicate sources.
			if (IsClipExist(clip, sourcesList)) continue;

			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.outputAudioMixerGroup = group;
			source.playOnAwake = false;
			source.loop = true;
		}
	}

	public void RemoveAll()
	{
		AudioSource[] sourcesList = gameObject.GetComponentsInChildren<AudioSource>();
		for (int i = 0; i < sourcesList.Length; i++)
		{
			DestroyImmediate(sourcesList[i]);
		}
	}

	private bool IsClipExist(AudioClip clip, AudioSource[] list)
	{
		foreach (AudioSource source in list)
		{
			if (source.clip != null && source.clip.GetInstanceID() == clip.GetInstanceID())
			{
				return true;
			}
		}
		return false;
	}
}
