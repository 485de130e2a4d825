/*
 * Holds a customer's payment for a place id. A click always frees that place and clears the
 * container. If money is positive, the click first fires the take-money event, records the
 * achievement, and adds the rounded amount with an effect and a sound.
 */
using UnityEngine;
using UnityEngine.Events;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class MoneyContainer : EventSystem
	{
		private int id;
		private float money = 0f;
		private GameObject container;
		private UnityEvent onTakeMoneyEvent = new UnityEvent();

		public override void OnClick()
		{
			// An id outside emptyPlace leaves every place untouched.
			if(id >= 0 && id < BMCustomerManager.emptyPlace.Length) BMCustomerManager.emptyPlace[id] = true;
			if(money > 0f)
			{
				onTakeMoneyEvent.Invoke();
				Achievements.AchiGetMoney(id);
				// Mathf.Round sends halves to the even number, so 2.5 adds 2.
				int newMoney = (int)Mathf.Round(money);
				BMGameplayManager.AddMoney(newMoney);
				MoneyChangeEffect.Instantiate(newMoney, transform.position);
				SoundsManager.PlaySound(SoundsName.money_collected);
			}
			Clear();
		}

		public void SetMoney(float money)
		{
			this.money = money;
		}

		public void SetId(int id)
		{
			this.id = id;
		}

		public void SetContainer(GameObject container)
		{
			this.container = container;
			if(this.container != null) this.container.transform.position = transform.position;
		}

		/// <summary>
		/// The container counts as empty only when it has neither money nor a container object.
		/// </summary>
		public bool IsEmpty()
		{
			return money == 0f && container == null;
		}

		public int GetId()
		{
			return id;
		}

		public void Clear()
		{
			money = 0f;
			// Destroys the object that was handed in through SetContainer.
			if(container != null) Destroy(container);
			container = null;
		}

		public float GetMoney()
		{
			return money;
		}
		
		public UnityEvent GetOnTakeMoneyEvent()
		{
			return onTakeMoneyEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			onTakeMoneyEvent.RemoveAllListeners();
		}
	}
}
