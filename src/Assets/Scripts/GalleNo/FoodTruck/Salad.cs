/*
 * Runs a limited salad creator that refills when the user wipes over it. Each wipe adds an amount
 * in proportion to vertical motion, animates a knife indicator and plays a chopping sound. When
 * the amount reaches maxAmount, the creator becomes available again and fires its recover event.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class Salad : CreatorLimited
	{
		public GameObject knifeIndicator;
		public Animator knifeIndicatorAnim;
		private AudioSource prepareSound = null;
		private float prepareSpeed = 0f;
		private bool prepareEndSound = false;

		public override void Awake()
		{
			base.Awake();
			knifeIndicator.SetActive(false);
			knifeIndicatorAnim.speed = 0f;
			prepareSound = gameObject.GetComponent<AudioSource>();
			if(prepareSound == null)
				prepareSound = gameObject.AddComponent<AudioSource>();
			SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.salad_chopping),
			                              prepareSound);
		}
		
		public override void OnWipe(Vector3 direction)
		{
			if(available) return;
			
			// Example: a direction.y of 0.5 at a deltaTime of 0.02 adds 0.1.
			float delta = Mathf.Abs(direction.y) * 10f * Time.deltaTime;
			amount += delta;
			amount = Mathf.Clamp(amount, 0f, maxAmount);
			UpdateFillAmount();
			
			// The speed is smoothed so the sound keeps playing only while recent wiping stays
			// above 0.001 and the bowl is not yet full.
			prepareSpeed = Mathf.Lerp(prepareSpeed, delta, Time.deltaTime * 10f);
			// The indicator speed moves halfway toward delta × 100, capped at 2, on each wipe.
			knifeIndicatorAnim.speed = Mathf.Lerp(knifeIndicatorAnim.speed, Mathf.Clamp(delta * 100f, 0f, 2f), 0.5f);
			if(prepareSpeed > 0.001f && amount < maxAmount)
			{
				if(!prepareSound.isPlaying)
					prepareSound.Play();
				// Marks that chopping sounded, so dropping mid-chop still plays the end sound.
				prepareEndSound = true;
			}
			else prepareSound.Pause();
			
			if(knifeIndicator != null) knifeIndicator.SetActive(amount < maxAmount);
			if(amount >= maxAmount)
			{
				onRecoverEvent.Invoke();
				available = true;
				prepareEndSound = false;
				SoundsManager.PlaySound(SoundsName.salad_chopping_end);
				prepareSound.Stop();
			}
		}

		public override void OnUse()
		{
			base.OnUse();
			// If the salad tutorial is still available, using the salad at an amount below 1
			// starts it.
			if(amount < 1f && Tutorial.availableSalad)
			{
				Tutorial.StartTutorial(Tutorial.Type.Salad);
			}
		}

		public override void OnDrop()
		{
			base.OnDrop();
			if(knifeIndicator != null && knifeIndicator.activeSelf) knifeIndicator.SetActive(false);
			knifeIndicatorAnim.speed = 0f;
			if(prepareEndSound)
			{
				prepareEndSound = false;
				SoundsManager.PlaySound(SoundsName.salad_chopping_end);
				prepareSound.Stop();
			}
			
			// During an active salad tutorial, a drop with an amount of at least 1 also fires the
			// recover event.
			if(amount >= 1f && Tutorial.IsActive() && Tutorial.GetTutorial() != null && Tutorial.GetTutorial().type == Tutorial.Type.Salad)
				onRecoverEvent.Invoke();
		}

		public override void OnGrabSound()
		{
			SoundsManager.PlaySound(SoundsName.grab_ingridients);
		}
	}
}
