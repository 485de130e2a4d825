/*
 * Forwards string-argument sound requests from this component to the static SoundsManager, adding
 * random choice and chance gating.
 */
using UnityEngine;

namespace GalleNo
{
	public class SoundsEvent : MonoBehaviour
	{
		public void PlaySound(string name)
		{
			SoundsManager.PlaySound(name);
		}

		public void PlaySoundRandom(string names)
		{
			string[] soundNames = names.Split(' ');
			if (soundNames.Length > 1)
			{
				// Integer Random.Range excludes its upper bound, so every index is valid.
				SoundsManager.PlaySound(soundNames[Random.Range(0, soundNames.Length)]);
			}
			else
			{
				PlaySound(names);
			}
		}

		public void PlaySoundProbability(string value)
		{
			string[] pair = value.Split(' ');
			if (pair.Length > 1)
			{
				// Expects "name percent"; for example "hit 25" plays only when Random.value*100 is
				// at most 25.
				if (Random.value * 100 <= float.Parse(pair[1]))
				{
					SoundsManager.PlaySound(pair[0]);
				}
			}
		}

		public void StopSound(string name)
		{
			SoundsManager.StopSound(name);
		}
	}
}
