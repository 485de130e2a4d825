/*
 * Makes a plate that plays its Active animation and shows smoke and glow when a put leaves food on
 * it. It returns to Inactive and hides them when use leaves it empty.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class Warmer : Plate
	{
		public Animator anim;
		public ParticleSystem smokeWhite;
		public GameObject glowEffect;

		public override void Awake()
		{
			base.Awake();
			// Effects start hidden until food is put on the plate.
			SetEffect(false);
		}

		public override void OnPut(EventSystem eventSystem)
		{
			base.OnPut(eventSystem);
			if(foodContainer != null)
			{
				if(anim != null) anim.Play("Active", 0, 0f);
				SetEffect(true);
			}
		}

		public override void OnUse()
		{
			base.OnUse();
			if(foodContainer == null)
			{
				if(anim != null) anim.Play("Inactive", 0, 0f);
				SetEffect(false);
			}
		}

		private void SetEffect(bool active)
		{
			if(smokeWhite != null) smokeWhite.gameObject.SetActive(active);
			if(glowEffect != null) glowEffect.SetActive(active);
		}
	}
}
