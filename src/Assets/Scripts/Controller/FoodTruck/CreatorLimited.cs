/*
 * Adds a limited stock to Creator: it starts at maxAmount, and each use takes one away, down to
 * zero. Click or drag is refused once less than one is left. An Animator with zero speed shows the
 * stock level by jumping to a point in the Fill clip, or to the Empty clip.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class CreatorLimited : Creator
	{
		public int maxAmount = 10;
		public Animator anim;
		
		protected float amount;
		protected float fillAmount;
		protected bool available;
		protected UnityEvent onRecoverEvent = new UnityEvent();
		
		public override void Awake()
		{
			base.Awake();
			
			if (anim != null)
			{
				anim.speed = 0f;
				anim.Stop();
			}
			amount = maxAmount;
			UpdateFillAmount();
		}
		
		public override void OnClick()
		{
			if (BMGameplayManager.pause)
				return;
			
			// Stored so that OnHold ignores a drag that began with empty stock.
			available = amount >= 1f;
			if (!available)
				return;
			
			base.OnClick();
		}
		
		public override void OnDrag()
		{
			if (BMGameplayManager.pause)
				return;
			
			available = amount >= 1f;
			if (!available)
				return;
			
			base.OnDrag();
		}
		
		public override void OnHold(float holdTime)
		{
			if (BMGameplayManager.pause || !available)
				return;
			
			base.OnHold(holdTime);
		}
		
		public override void OnUse()
		{
			base.OnUse();
			
			amount = Mathf.Max(0f, amount - 1);
			UpdateFillAmount();
		}
		
		protected virtual void UpdateFillAmount()
		{
			// For example, maxAmount 10 after three uses gives 7 / 10, a fill of 0.7.
			FillAmount = amount / maxAmount;
		}
		
		protected float FillAmount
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
					if (amount >= 1)
					{
						anim.Play("Fill", 0, fillAmount);
					}
					else
					{
						anim.Play("Empty", 0, 0f);
					}
					// Applies the chosen frame at once, since the frozen Animator would not
					// advance on its own.
					anim.Update(0f);
				}
			}
		}

		public float GetAmount()
		{
			return amount;
		}
		public UnityEvent GetOnRecoverEvent()
		{
			return onRecoverEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			onRecoverEvent.RemoveAllListeners();
		}
	}
}
