using UnityEngine;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Shows a popup object while the tutorial runs and hides it on stop; the close button plays a
	/// menu sound and stops the tutorial. Only the CustomerTime type clears an availability flag.
	/// </summary>
	public class TutorialInfo : Tutorial
	{
		public GameObject mainObject;

		public override void Awake()
		{
			base.Awake();
			if(mainObject != null)
				mainObject.SetActive(false);
		}

		public override void OnStart()
		{
			if(mainObject != null)
				mainObject.SetActive(true);
		}

		public override void OnStop()
		{
			if(mainObject != null)
				mainObject.SetActive(false);
			if(type == Type.CustomerTime)
				availableCustomerTime = false;
		}

		public void CloseButton()
		{
			SoundsManager.PlaySound(SoundsName.menu1);
			StopTutorial();
		}
	}
}
