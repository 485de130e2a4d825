using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Teaches the fryer in steps: a click starts frying, the prepare event shows the stop hint,
	/// and a second click ends the tutorial. Each handler replaces the fryers' listeners, so a
	/// click reaches only the step currently expected. Other stations stay inactive until OnStop,
	/// which also clears availableFryer.
	/// </summary>
	public class TutorialFryer : Tutorial
	{
		public GameObject tutorialStart;
		public GameObject tutorialStop;
		public Fryer[] fryers;

		public override void Start()
		{
            base.Start();
			tutorialStart.SetActive(false);
			tutorialStop.SetActive(false);
			// Gated on the Toaster equipment level being at least 0, alongside availability and no
			// running tutorial.
			if(availableFryer && !IsActive() && BMUserCareer.equipment[BMEquipmentParam.Toaster].GetCurrentLevel() >= 0)
				StartCoroutine(StartTutorialCoroutine(type));
		}

		public override void OnStart()
		{
			EventSystem.SetActiveAll(false);
			tutorialStart.SetActive(true);
			foreach(Fryer f in fryers)
			{
				f.SetActive(true);
				f.RemoveAllListeners();
				f.GetOnClickEvent().AddListener(StartFryerAction);
			}
		}

		public override void OnStop()
		{
			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);
			tutorialStart.SetActive(false);
			tutorialStop.SetActive(false);
			foreach(Fryer f in fryers)
				f.RemoveAllListeners();
			availableFryer = false;
		}

		void StartFryerAction()
		{
			tutorialStart.SetActive(false);
			foreach(Fryer f in fryers)
			{
				f.RemoveAllListeners();
				f.GetOnPrepareEvent().AddListener(PrepareFryerAction);
			}
		}

		void PrepareFryerAction()
		{
			tutorialStop.SetActive(true);
			SoundsManager.PlaySound(SoundsName.tutorial_popup);
			foreach(Fryer f in fryers)
			{
				// Pausing holds the fried item in place until the player's stop click.
				f.SetPause(true);
				f.RemoveAllListeners();
				f.GetOnClickEvent().AddListener(StopFryerAction);
			}
		}

		void StopFryerAction()
		{
			StopTutorial();
		}
	}
}
