/*
 * Makes a plate with requiredDishes accept food only when its combined ingredients match one of
 * them, exactly or loosely depending on onlyIdentical. A plate with no required dishes falls back
 * to BasicPlate. Both OnEnter and CombineSimilarDishes fill the shared Container.tempIngredients
 * through PrepareTempIngredients and then build a temporary container from it to compare. OnEnter
 * additionally requires the result to be on the menu card before it highlights.
 */
using System.Collections.Generic;
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class Plate : BasicPlate
	{
		public bool onlyIdentical = false;
		public List<BMFoodContainer> requiredDishes;

		public override void OnPut(EventSystem eventSystem)
		{
			if(requiredDishes.Count > 0)
			{
				Container container = eventSystem.gameObject.GetComponent<Container>();
				if(container != null && container.foodContainer != null)
				{
					if(CombineSimilarDishes(container.foodContainer))
					{
						// The bowl sound plays only on a plate named "Plate" whose dragged food
						// has no bowl and no fodder ingredient.
						if(containerName == "Plate" && !container.foodContainer.ExistsIngredients(BMIngredient.Type.Bowl) &&
						   !container.foodContainer.ExistsIngredients(BMIngredient.Type.GreenFodder) && 
						   !container.foodContainer.ExistsIngredients(BMIngredient.Type.RedFodder))
							SoundsManager.PlaySound(SoundsName.add_ingridient_to_bowl);
						onPutEvent.Invoke();
						// The source container is used only after a dish was actually created.
						container.OnUse();
					}
				}
				// The highlight is cleared after every put attempt, whether it succeeded or not.
				SetHighlight(false);
			}
			else base.OnPut(eventSystem);
		}

		public override void OnEnter()
		{
			EventSystem eventSystem = EventSystem.GetDragEventSystem();
			if(BMGameplayManager.pause || eventSystem == null || eventSystem == this) return;
			Container container = eventSystem.gameObject.GetComponent<Container>();
			if(container == null || container.foodContainer == null) return;
			
			PrepareTempIngredients(container.foodContainer);
			BMFoodContainer tempContainer = BMFoodContainer.GetTempContainer(Container.tempIngredients);
			// Combinations that are not on the menu card never highlight the plate.
			if(!BMMenuCard.GetInstance().FindDish(tempContainer)) return;

			foreach(var requiredDish in requiredDishes)
			{
				if(requiredDish != null && 
				   (onlyIdentical && requiredDish.CompareIngredients(tempContainer, true) ||
				 	!onlyIdentical && requiredDish.CompareSimilarIngredients(tempContainer, true)))
				{
					SetHighlight(true);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the result of CreateDish for the first required dish that matches, or false when
		/// the food is null or nothing matches.
		/// </summary>
		protected virtual bool CombineSimilarDishes(BMFoodContainer foodContainer)
		{
			if(foodContainer == null) return false;

			PrepareTempIngredients(foodContainer);
			BMFoodContainer tempContainer = BMFoodContainer.GetTempContainer(Container.tempIngredients);
			foreach(var requiredDish in requiredDishes)
			{
				if(requiredDish != null && 
				   (onlyIdentical && requiredDish.CompareIngredients(tempContainer, true) ||
				 	!onlyIdentical && requiredDish.CompareSimilarIngredients(tempContainer, true)))
				{
					return CreateDish(tempContainer);
				}
			}
			return false;
		}
	}
}
