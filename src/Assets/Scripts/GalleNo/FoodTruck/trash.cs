/*
 * Runs a bin that opens when a dragged container holding food enters it and closes on exit.
 * Putting food in counts each ingredient as used, charges the dish price capped at the current
 * money, destroys the food, counts achievement Achi_6, and closes the lid.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class Trash : EventSystem
	{
		public Animator anim;
		/// <summary>
		/// Tracks the lid so the open and close sounds play only when the state actually changes.
		/// </summary>
		protected State currentState = State.Close;
		protected enum State
		{
			Open,
			Close
		}
		
		public override void OnEnter()
		{
			EventSystem eventSystem = EventSystem.GetDragEventSystem();
			if(eventSystem == null || eventSystem == this) return;
			Container container = eventSystem.gameObject.GetComponent<Container>();
			if(container != null && container.foodContainer != null && currentState != State.Open && anim != null)
			{
				anim.SetBool("Opened", true);
				currentState = State.Open;
				SoundsManager.PlaySound(SoundsName.bin_open);
			}
		}

		public override void OnExit()
		{
			if(currentState != State.Close && anim != null)
			{
				anim.SetBool("Opened", false);
				currentState = State.Close;
				SoundsManager.PlaySound(SoundsName.bin_close);
			}
		}

		public override void OnPut(EventSystem eventSystem)
		{
			Container container = eventSystem.gameObject.GetComponent<Container>();
			if(container != null && container.foodContainer != null)
			{
				foreach (var ingredient in container.foodContainer.GetIngredients())
				{
					StatisticsManager.UseIngredient(ingredient.type);
				}
				// The charge is capped so money never goes below zero. With 5 money and a price of
				// 8, the charge is -5.
				float money = - Mathf.Min(BMGameplayManager.GetMoney(), container.foodContainer.GetPrice());
				container.OnUse();
				// Destroys the food if OnUse left it in the container.
				if(container.foodContainer != null) Destroy(container.foodContainer.gameObject);
				SoundsManager.PlaySound(SoundsName.thrash_can);
				// No charge happens, and no effect appears, when money or price is zero.
				if(money != 0f)
				{
					int newMoney = (int)Mathf.Round(money);
					BMGameplayManager.AddMoney(newMoney);
					// The effect appears one unit above the bin.
					MoneyChangeEffect.Instantiate(newMoney, transform.position + Vector3.up * 1f);
				}

				Achievements.GetAchievement(AchievementType.Achi_6)?.AddValue(1f);

				OnExit();
			}
		}
	}
}
