/*
 * Spawns a food object from the food template and hands it out in one of two modes. With click
 * destinations set, a click fills the first active, empty destination. With none, a drag shows the
 * object under the touch until it is dropped. The object is created once and reused, and hidden
 * between uses.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class Creator : Container
	{
		public BMFoodContainer food;
		public GalleNo.TimeManagers.Container[] onClickDestination;
		
		protected GameObject foodObject;

		public override void OnClick()
		{
			if (BMGameplayManager.pause || onClickDestination.Length == 0)
				return;
			
			if (foodObject == null)
			{
				foodObject = GameObject.Instantiate(food.gameObject);
				foodObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			}
			foodObject.SetActive(false);
			// Set only for the OnPut call so the destination can read the offered food from this
			// container. It is cleared afterwards, so a click with no free destination hands
			// nothing over.
			foodContainer = foodObject.GetComponent<BMFoodContainer>();
			foreach (GalleNo.TimeManagers.Container con in onClickDestination)
			{
				if (con != null && con.gameObject.activeSelf && con.foodContainer == null)
				{
					con.OnPut(this);
					break;
				}
			}
			foodContainer = null;
		}
		
		public override void OnDrag()
		{
			// Dragging works only when there are no click destinations, so the two modes never
			// both apply.
			if (BMGameplayManager.pause || onClickDestination.Length > 0)
				return;
			
			if (foodObject == null)
			{
				foodObject = GameObject.Instantiate(food.gameObject);
			}
			foodObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			foodObject.SetActive(true);
			foodObject.transform.position = GalleNo.TimeManagers.EventSystem.GetTouchPosition();
			foodContainer = foodObject.GetComponent<BMFoodContainer>();
			
			OnGrabSound();
		}

		public override void OnUse ()
		{
			base.OnUse ();
			
			if (containerName == null || containerName == string.Empty)
				return;
			
			if (containerName == "Plates")
			{
				SoundsManager.PlaySound(SoundsName.plate_on_table);
			}
		}
		
		public override void OnHold(float holdTime)
		{
			if (BMGameplayManager.pause)
			{
				StopEventSystem();
				OnDrop();
				return;
			}
			
			if (foodObject != null)
			{
				foodObject.transform.position = GalleNo.TimeManagers.EventSystem.GetTouchPosition();
			}
		}
		
		public override void OnDrop()
		{
			if (foodObject != null)
			{
				foodObject.SetActive(false);
			}
			foodContainer = null;
		}
		
		public virtual void OnGrabSound()
		{
			SoundsManager.PlaySound(SoundsName.grab_generic);
		}
	}
}
