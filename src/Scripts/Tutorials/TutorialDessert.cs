using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Holds all other stations inactive and paused while every dessert station listens for its
	/// prepare event. The first dessert prepared ends the tutorial, and OnStop restores the
	/// stations and clears availableDessert.
	/// </summary>
	public class TutorialDessert : Tutorial
	{
		public GameObject tutorialDessert;
		public Dessert[] dessert;

		public override void Start()
		{
			base.Start();
			tutorialDessert.SetActive(false);
			// Requires dessert availability, no running tutorial and a Dessert equipment level of
			// at least 0.
			if(availableDessert && !IsActive() && BMUserCareer.equipment[BMEquipmentParam.Dessert].GetCurrentLevel() >= 0)
				StartCoroutine(StartTutorialCoroutine(type));
		}

		public override void OnStart()
		{
			tutorialDessert.SetActive(true);
			EventSystem.SetActiveAll(false);
			EventSystem.SetPauseAll(true);
			foreach(Dessert d in dessert)
			{
				d.SetActive(true);
				d.RemoveAllListeners();
				d.GetOnPrepareEvent().AddListener(PrepareDessertAction);
			}
		}

		public override void OnStop()
		{
			tutorialDessert.SetActive(false);
			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);
			foreach(Dessert d in dessert)
				d.RemoveAllListeners();
			availableDessert = false;
		}

		void PrepareDessertAction()
		{
			StopTutorial();
		}
	}
}
