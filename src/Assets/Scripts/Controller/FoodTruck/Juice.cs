/*
 * A food item whose fill level, clamped to 0..1, picks the frame of the Fill animation clip on a
 * frozen Animator.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class Juice : BMFoodContainer
	{
		public Animator anim;
		private float fillAmount;
		
		public float FillAmount
		{
			get
			{
				return fillAmount;
			}
			set
			{
				fillAmount = Mathf.Clamp01(value);
				if (anim != null)
				{
					anim.speed = 0f;
					anim.Play("Fill", 0, fillAmount);
				}
			}
		}
		
		public override void Awake()
		{
			base.Awake();
			
			if (anim != null)
			{
				anim.speed = 0f;
			}
		}
	}
}
