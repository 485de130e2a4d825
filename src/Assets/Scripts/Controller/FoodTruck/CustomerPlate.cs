/*
 * Lets a customer receive food dropped onto them while they wait. A dropped item with any gadget
 * ingredient buys the customer extra time. Otherwise the item must match one of the queued orders,
 * which is then completed and orderCompletedEvent is raised. During a drag, entering the plate
 * highlights the matching order and leaving clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleNo.TimeManagers;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	[RequireComponent(typeof(BMCustomer))]
	public class CustomerPlate : Container
	{
		private BMCustomer customer;
		private List<BMFoodContainer> orders = new List<BMFoodContainer>();
		private UnityEvent orderCompletedEvent = new UnityEvent();
		
		void Start()
		{
			customer = gameObject.GetComponent<BMCustomer>();
		}

		public override void OnPut(GalleNo.TimeManagers.EventSystem eventSystem)
		{
			Container con = eventSystem.gameObject.GetComponent<Container>();
			
			if (con != null && con.foodContainer != null)
			{
				if (customer.IsWaiting())
				{
					// The gadget check comes first, so an item holding a gadget is never matched
					// against orders.
					if (con.foodContainer.GetIngredients().Exists((BMIngredient x) => { return x.type == BMIngredient.Type.Gadget; }))
					{
						customer.AddTime(BMUserCareer.candyBonusTime);
						con.OnUse();
						StatisticsManager.GetStatistics(StatisticsType.DonatedGadgets).AddValue(1);
					}
					else
					{
						for (int i = 0; i < orders.Count; i++)
						{
							if (orders[i] != null && orders[i].CompareIngredients(con.foodContainer, true))
							{
								foreach (BMIngredient ing in con.foodContainer.GetIngredients())
								{
									StatisticsManager.UseIngredient(ing.type);
								}
								
								customer.CompleteOrder(orders[i]);
								// The slot is set to null rather than removed, which keeps the
								// list length and the other indices unchanged; both searches here
								// skip null slots.
								orders[i] = null;	
								con.OnUse();
								orderCompletedEvent.Invoke();
								break;
							}
						}
					}
				}
			}
		}
		
		public override void OnEnter()
		{
			EventSystem eventSystem = EventSystem.GetDragEventSystem();
			// Ignores a drag of this plate itself and any drag while the customer is not waiting.
			if (eventSystem == null || eventSystem == this || !customer.IsWaiting())
				return;
			
			Container con = eventSystem.gameObject.GetComponent<Container>();
			if (con == null || con.foodContainer == null)
				return;
			
			for (int i = 0; i < orders.Count; i++)
			{
				if (orders[i] != null && orders[i].CompareIngredients(con.foodContainer, true))
				{
					customer.HighlightOrder(orders[i]);
					break;
				}
			}
		}
		
		public override void OnExit()
		{
			customer.HighlightOrder(null);
		}
		
		public void AddOrder(BMFoodContainer food)
		{
			orders.Add(food);
		}
		
		public List<BMFoodContainer> GetOrders()
		{
			// Returns the live list, so changes made by callers affect later matching.
			return orders;
		}
		
		public void ClearOrders()
		{
			orders.Clear();
		}
		
		public UnityEvent GetOrderCompletedEvent()
		{
			return orderCompletedEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			orderCompletedEvent.RemoveAllListeners();
		}
	}
}
