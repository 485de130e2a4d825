using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Locks and pauses every station except the salads, which are reactivated and unpaused. The
	/// first salad to raise its recover event stops the tutorial, and OnStop undoes the lock and
	/// clears availableSalad.
	/// </summary>
	public class TutorialSalad : Tutorial
	{
		public GameObject tutorialSalad;
		public Salad[] salad;

		public override void Start()
		{
			base.Start();
			tutorialSalad.SetActive(false);
		}

		public override void OnStart()
		{
			tutorialSalad.SetActive(true);

			EventSystem.SetActiveAll(false);
			EventSystem.SetPauseAll(true);

			foreach(Salad s in salad)
			{
				s.SetActive(true);
				// Unpaused after the global pause so the salads alone can recover.
				s.SetPause(false);
				s.RemoveAllListeners();
				s.GetOnRecoverEvent().AddListener(RecoverAction);
			}
		}

		public override void OnStop()
		{
			tutorialSalad.SetActive(false);

			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);

			foreach(Salad s in salad)
				s.RemoveAllListeners();
			
			availableSalad = false;
		}

		void RecoverAction()
		{
			StopTutorial();
        }
	}
}
