/*
 * Plate that plays bone grab and drop sounds before the base Plate drag and drop handling.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class BonePlate : Plate
	{
		public override void OnDrag()
		{
			SoundsManager.PlaySound(SoundsName.bone_grab);
			base.OnDrag();
		}

		public override void OnDrop()
		{
			SoundsManager.PlaySound(SoundsName.bone_drop);
			base.OnDrop();
		}
	}
}
