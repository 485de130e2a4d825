/*
 * Walks the player through a corndog: dough onto a corn cake, then onto a frying pan, wait for
 * frying, then use the result. Each step clears the listeners on the stations involved and
 * subscribes the next handler, so only the current step's handler is live. Other stations stay
 * disabled until cooking finishes, and OnStop clears availableCorndog.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class TutorialCorndog : Tutorial
	{
		public GameObject tutorialToDough;
		public GameObject tutorialToPan;
		public Creator corndogFridge;
		public CornCake[] dough;
		public FryingPan[] pans;

		public override void Start()
		{
			tutorialToDough.SetActive(false);
			tutorialToPan.SetActive(false);
			// Starts only when the tutorial is still available, no tutorial is running and the
			// FishFridge equipment level is at least 0.
			if(availableCorndog && !IsActive() && BMUserCareer.equipment[BMEquipmentParam.FishFridge].GetCurrentLevel() >= 0)
				StartCoroutine(StartTutorialCoroutine(type));
		}

		public override void OnStart()
		{
			tutorialToDough.SetActive(true);
			EventSystem.SetActiveAll(false);
			corndogFridge.SetActive(true);
			foreach(CornCake c in dough)
			{
				c.RemoveAllListeners();
				c.SetActive(true);
				c.GetOnPutEvent().AddListener(CorndogToDoughAction);
			}
		}

		public override void OnStop()
		{
			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);

			tutorialToDough.SetActive(false);
			tutorialToPan.SetActive(false);

			foreach(CornCake c in dough)
				c.RemoveAllListeners();
			foreach(FryingPan g in pans)
				g.RemoveAllListeners();

			availableCorndog = false;
		}

		void CorndogToDoughAction()
		{
			tutorialToDough.SetActive(false);
			tutorialToPan.SetActive(true);
			SoundsManager.PlaySound(SoundsName.tutorial_popup);

			corndogFridge.OnDrop();
			corndogFridge.SetActive(false);
			foreach(CornCake c in dough)
				c.RemoveAllListeners();

			foreach(FryingPan g in pans)
			{
				g.RemoveAllListeners();
				g.SetActive(true);
				g.GetOnPutEvent().AddListener(CorndogToPanAction);
			}
		}

		void CorndogToPanAction()
		{
			tutorialToPan.SetActive(false);

			foreach(CornCake c in dough)
			{
				c.OnDrop();
				c.SetActive(false);
			}

			foreach(FryingPan g in pans)
			{
				g.RemoveAllListeners();
				// The pans now wait for frying to finish instead of waiting for a put.
				g.GetOnPrepareEvent().AddListener(CorndogCompletedAction);
			}
		}

		void CorndogCompletedAction()
		{
			EventSystem.SetActiveAll(true);
			foreach(FryingPan g in pans)
			{
				g.RemoveAllListeners();
				// Paused so the finished corndog waits for the player's use, which ends the
				// tutorial.
				g.SetPause(true);
				g.GetOnUseEvent().AddListener(OnUseCorndogAction);
			}
		}

		void OnUseCorndogAction()
		{
			StopTutorial();
		}
	}
}
