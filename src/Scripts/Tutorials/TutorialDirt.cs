using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Locks every station except the cleaning cloth, which alone is active and unpaused. When the
	/// cloth reports prepared, the tutorial stops, and OnStop unlocks the stations and clears
	/// availableDirt.
	/// </summary>
	public class TutorialDirt : Tutorial
	{
		public GameObject tutorialDirt;
		public CleaningCloth cleaningCloth;

		public override void Start()
		{
			base.Start();
			tutorialDirt.SetActive(false);
		}
		
		public override void OnStart()
		{
			EventSystem.SetActiveAll(false);
			EventSystem.SetPauseAll(true);

			cleaningCloth.SetActive(true);
			// Unpaused after SetPauseAll so the cloth is excluded from the global pause.
			cleaningCloth.SetPause(false);
			cleaningCloth.RemoveAllListeners();
			cleaningCloth.GetOnPrepareEvent().AddListener(CleaningCompleted);

			tutorialDirt.SetActive(true);
		}
		
		public override void OnStop()
		{
			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);

			tutorialDirt.SetActive(false);

			cleaningCloth.RemoveAllListeners();

			availableDirt = false;
		}

		void CleaningCompleted()
		{
			StopTutorial();
		}
	}
}
