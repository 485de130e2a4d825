/*
 * Runs a limited sauce creator that refills over time. A click while it is unavailable starts
 * RecoveryUpdate, and a click once it is available again ends recovery. Stopping recovery always
 * fires the recover event and hides the indicator.
 */
using UnityEngine;
using System.Collections;

namespace GalleNo.FoodTruck
{
	public class SauceCreator : CreatorLimited
	{
		public GameObject indicator;
		protected bool recovery = false;

		public override void Awake()
		{
			base.Awake();
			if(indicator != null) indicator.SetActive(false);
		}

		public override void OnClick()
		{
			base.OnClick();
			if(recovery && available) StopRecovery();
			else if(!recovery && !available)
			{
				recovery = true;
				// Started by name so that StopCoroutine with the same string can stop it.
				StartCoroutine("RecoveryUpdate");
			}
		}
		
		public override void OnDrag()
		{
			base.OnDrag();
			if(BMGameplayManager.pause || !available) return;
		}

		public override void OnDrop()
		{
			base.OnDrop();
			if(anim != null) UpdateFillAmount();
		}
		
		public override void OnUse()
		{
			if(anim != null) UpdateFillAmount();
			base.OnUse();
			SoundsManager.PlaySound(SoundsName.add_sauce);

			// If the sauce tutorial is still available, using the sauce at an amount below 1
			// starts the fodder tutorial.
			if(amount < 1f && Tutorial.availableSauce)
			{
				Tutorial.StartTutorial(Tutorial.Type.Fodder);
			}
		}

		private IEnumerator RecoveryUpdate()
		{
			if(indicator != null) indicator.SetActive(true);
			SoundsManager.PlaySound(SoundsName.fodder_refill);
			// The refill begins after a 0.5 s delay.
			yield return new WaitForSeconds(0.5f);

			WaitForEndOfFrame frame = new WaitForEndOfFrame();
			while(amount < maxAmount && recovery)
			{
				yield return frame;
				// Refills maxAmount / 8 per second, so an empty creator is full in about 8 s after
				// the delay.
				amount += Time.deltaTime * maxAmount / 8f;
				amount = Mathf.Clamp(amount, 0f, maxAmount);
				UpdateFillAmount();
				if(indicator != null) indicator.SetActive(amount < maxAmount);
			}
			StopRecovery();
		}

		private void StopRecovery()
		{
			StopCoroutine("RecoveryUpdate");
			// Fires even when recovery is stopped before the creator is full.
			onRecoverEvent.Invoke();
			recovery = false;
			if(indicator != null) indicator.SetActive(false);
		}
	}
}
