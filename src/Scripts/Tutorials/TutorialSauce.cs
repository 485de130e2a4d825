using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Locks and pauses the other stations and arms every sauce creator so any click stops the
	/// tutorial. It also points the hand marker at a sauce that needs refilling. OnStop unlocks the
	/// stations and clears availableSauce.
	/// </summary>
	public class TutorialSauce : Tutorial
	{
		public GameObject tutorialSouce;
		public Transform hand;
		public SauceCreator[] sauce;

		public override void Start()
		{
			base.Start();
			tutorialSouce.SetActive(false);
		}

		public override void OnStart()
		{
			tutorialSouce.SetActive(true);

			EventSystem.SetActiveAll(false);
			EventSystem.SetPauseAll(true);

			foreach(SauceCreator s in sauce)
			{
				s.SetActive(true);
				s.RemoveAllListeners();
				s.GetOnClickEvent().AddListener(RecoverAction);

				// Only visible creators with an amount below 1 move the hand; if several qualify,
				// the last one wins.
				if(s.gameObject.activeSelf && s.GetAmount() < 1)
				{
					hand.position = s.transform.position;
				}
			}
		}

		public override void OnStop()
		{
			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);

			tutorialSouce.SetActive(false);

			foreach(SauceCreator s in sauce)
				s.RemoveAllListeners();
			
			availableSauce = false;
		}

		void RecoverAction()
		{
			StopTutorial();
        }
	}
}
