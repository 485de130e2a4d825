using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Disables all stations except the plate creator. A click on it launches the Sausage tutorial
	/// instead of ending this one. OnStop re-enables the stations and removes the creator's
	/// listeners, and it neither pauses stations nor clears an availability flag.
	/// </summary>
	public class TutorialPlate : Tutorial
	{
		public GameObject tutorialPlate;
		public Creator platesCreator;

		public override void Start()
		{
            base.Start();
			tutorialPlate.SetActive(false);
		}
		
		public override void OnStart()
		{
			EventSystem.SetActiveAll(false);
			tutorialPlate.SetActive(true);
			platesCreator.SetActive(true);
			platesCreator.RemoveAllListeners();
			platesCreator.GetOnClickEvent().AddListener(PlateClickAction);
		}
		
		public override void OnStop()
		{
			EventSystem.SetActiveAll(true);
			tutorialPlate.SetActive(false);
			platesCreator.RemoveAllListeners();
		}

		void PlateClickAction()
		{
			StartTutorial(Type.Sausage);
		}
	}
}
