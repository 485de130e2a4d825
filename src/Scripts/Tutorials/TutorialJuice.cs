using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Guides one juice order: click the first active dispenser, wait for a slot to complete, click
	/// again to stop, then hand the juice to a customer. It then chains straight into the TakeMoney
	/// tutorial. Later handlers reuse activeDispenser and customer, so OnStart must run before
	/// them.
	/// </summary>
	public class TutorialJuice : Tutorial
	{
		public JuiceDispenser[] juiceDispenser;
		public GameObject tutorialClickJuiceDispenser;
		public GameObject tutorialStopJuiceDispenser;
		public GameObject tutorialPutJuiceToCustomer;

		JuiceDispenser activeDispenser;
		BMCustomer customer;

		public override void Start()
		{
			base.Start();
			tutorialClickJuiceDispenser.SetActive(false);
			tutorialStopJuiceDispenser.SetActive(false);
			tutorialPutJuiceToCustomer.SetActive(false);
		}

		public override void OnStart()
		{
			EventSystem.SetActiveAll(false);
            // Picks the first dispenser whose game object is active in the hierarchy; later ones
            // are ignored.
            foreach(JuiceDispenser j in juiceDispenser)
                if(j.gameObject.activeInHierarchy)
                {
                    activeDispenser = j;
                    break;
                }

			activeDispenser.SetActive(true);
			activeDispenser.RemoveAllListeners();
			activeDispenser.GetOnClickEvent().AddListener(OnStartJuiceAction);
			tutorialClickJuiceDispenser.SetActive(true);
		}

		public override void OnStop()
		{
			EventSystem.SetActiveAll(true);
			EventSystem.SetPauseAll(false);

			tutorialClickJuiceDispenser.SetActive(false);
			tutorialStopJuiceDispenser.SetActive(false);
			tutorialPutJuiceToCustomer.SetActive(false);
		}

		void OnStartJuiceAction()
		{
			tutorialClickJuiceDispenser.SetActive(false);

			activeDispenser.RemoveAllListeners();
			foreach(JuiceDispenserSlot j in activeDispenser.slots)
			{
				// Clears slot completion listeners first so repeated starts do not subscribe
				// JuiceCompletedAction twice.
				j.GetJuiceCompletedEvent().RemoveAllListeners();
				j.GetJuiceCompletedEvent().AddListener(JuiceCompletedAction);
			}
		}

		void JuiceCompletedAction()
		{
			tutorialStopJuiceDispenser.SetActive(true);
			SoundsManager.PlaySound(SoundsName.tutorial_popup);

			activeDispenser.GetOnClickEvent().AddListener(OnStopJuiceAction);
			foreach(JuiceDispenserSlot j in activeDispenser.slots)
			{
				// Slots are paused so the juice waits for the player's stop click.
				j.SetPause(true);
				j.RemoveAllListeners();
			}
		}

		void OnStopJuiceAction()
		{
			tutorialStopJuiceDispenser.SetActive(false);
			tutorialPutJuiceToCustomer.SetActive(true);
			SoundsManager.PlaySound(SoundsName.tutorial_popup);

			activeDispenser.RemoveAllListeners();
			foreach(JuiceDispenserSlot j in activeDispenser.slots)
			{
				j.SetPause(false);
			}

			// Targets the third entry (index 2) of the customer list; its container listeners are
			// replaced so only completing that order advances the tutorial.
			customer = BMGameplayManager.GetInstance().customerManager.GetCustomerList()[2];
			customer.customerContainer.RemoveAllListeners();
			customer.customerContainer.GetOrderCompletedEvent().AddListener(OnPutJuiceAction);
		}

		void OnPutJuiceAction()
		{
			tutorialPutJuiceToCustomer.SetActive(false);
			customer.customerContainer.RemoveAllListeners();
			// Hands off to TakeMoney rather than stopping; OnStop here clears no availability
			// flag.
			StartTutorial(Type.TakeMoney);
		}
	}
}
