/*
 * Manages tutorial popups through a static registry of Tutorial components, of which at most one
 * is current at a time. Each instance adds itself to the registry in Awake. StartTutorial stops
 * the current tutorial, finds the first registered one whose type matches, clears the event system
 * and calls its OnStart. StartTutorialCoroutine lets a subclass delay that start until the game is
 * unpaused, and IsActive reports true during the wait. A set of static flags is written to and
 * read from PlayerPrefs, and can be set all true or all false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Subclasses supply OnStart and OnStop, which run when the tutorial becomes current and when
	/// it is replaced or stopped.
	/// </summary>
	public abstract class Tutorial : MonoBehaviour
	{
		public enum Type
		{
			Welcome,
			CustomerTime,
			Milk,
			TakeMoney,
			Bowl,
			Sausage,
			Toaster,
			Fish,
			Fodder,
			Salad,
			Dessert,
			Warmer,
			Dirt,
			Trash,
			Gratulations,
			LevelTime,
			None
		}
			
		/// <summary>
		/// Static, so it is shared by every instance and outlives any single component; 10 is only
		/// the starting capacity.
		/// </summary>
		private static List<Tutorial> tutorialList = new List<Tutorial>(10);

		/// <summary>
		/// ResetTutorials sets every flag below to true and EndAllTutorials sets every flag to
		/// false; Save and Load persist all of them.
		/// </summary>
		public static bool availableWelcome = false;
		public static bool availableCustomerTime = false;
		public static bool availableLevelTime = false;
		public static bool availableFryer = false;
		public static bool availableCorndog = false;
		public static bool availableSauce = false;
		public static bool availableSalad = false;
		public static bool availableDessert = false;
		public static bool availableWarmer = false;
		public static bool availableDirt = false;
		public static bool availableTrashBurnt = false;
		public static bool availableTrashJuice = false;
		public static bool availableTrashDessert = false;

		private static  Tutorial currentTutorial = null;                                        //Ссылка на текущий обучающий компонент
		/// <summary>
		/// True only while StartTutorialCoroutine waits, so IsActive covers the gap before
		/// currentTutorial is set.
		/// </summary>
		private static bool prepareTutorial = false;

		public Type type;

		public virtual void Awake()
		{
			// The Contains check keeps a component from being registered twice if Awake runs again
			// through a subclass.
			if(!tutorialList.Contains(this))
				tutorialList.Add(this);
		}

		public virtual void Start()
		{
		}

		public static Tutorial GetTutorial()
		{
			return currentTutorial;
		}

		public static bool IsActive()
		{
			return currentTutorial != null || prepareTutorial == true;
		}

		public static bool StartTutorial(Type type)
		{
			if(BMGameplayManager.endLevel) return false;
			// The old tutorial is stopped and the sound plays even when no registered tutorial
			// matches the type.
			StopTutorial();
			SoundsManager.PlaySound(SoundsName.tutorial_popup);
			// The null check skips components that were destroyed but are still held in the static
			// list; the first match wins.
			Tutorial tutorial = tutorialList.Find(t => t != null && t.type.Equals(type));
			if(tutorial != null)
			{
				EventSystem.ClearEventSystem();
				currentTutorial = tutorial;
				currentTutorial.OnStart();
				return true;
			}
			return false;
		}

		protected IEnumerator StartTutorialCoroutine(Type type)
		{
			prepareTutorial = true;
			WaitForEndOfFrame w = new WaitForEndOfFrame();
			// Waits one frame at a time while paused; if the level ends during the wait, it stops
			// waiting.
			while(BMGameplayManager.pause)
			{
				if(BMGameplayManager.endLevel) break;
				yield return w;
			}
			prepareTutorial = false;
			// When the level has ended, this call returns false without starting anything.
			StartTutorial(type);
			yield break;
		}

		public static void StopTutorial()
		{
			if(currentTutorial != null)
				currentTutorial.OnStop();
			// Cleared even when there was nothing to stop, so GetTutorial returns null afterwards.
			currentTutorial = null;
		}

		public abstract void OnStart();

		public abstract void OnStop();

		public static void Save()
		{
			// These keys must match the ones read in Load; each flag is stored as 1 or 0.
			PlayerPrefs.SetInt("FT_TutorialWelcome", availableWelcome ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialCustomerTime", availableCustomerTime ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialLevelTime", availableLevelTime ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialFryer", availableFryer ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialCorndog", availableCorndog ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialSauce", availableSauce ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialSalad", availableSalad ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialDessert", availableDessert ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialWarmer", availableWarmer ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialDirt", availableDirt ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialTrashBurnt", availableTrashBurnt ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialTrashJuice", availableTrashJuice ? 1 : 0);
			PlayerPrefs.SetInt("FT_TutorialTrashDessert", availableTrashDessert ? 1 : 0);
		}

		public static void Load()
		{
			// A missing key defaults to 1, so a fresh install loads every flag as true; a stored 0
			// loads as false.
			availableWelcome = PlayerPrefs.GetInt("FT_TutorialWelcome", 1) > 0 ? true : false;
			availableCustomerTime = PlayerPrefs.GetInt("FT_TutorialCustomerTime", 1) > 0 ? true : false;
			availableLevelTime = PlayerPrefs.GetInt("FT_TutorialLevelTime", 1) > 0 ? true : false;
			availableFryer = PlayerPrefs.GetInt("FT_TutorialFryer", 1) > 0 ? true : false;
			availableCorndog = PlayerPrefs.GetInt("FT_TutorialCorndog", 1) > 0 ? true : false;
			availableSauce = PlayerPrefs.GetInt("FT_TutorialSauce", 1) > 0 ? true : false;
			availableSalad = PlayerPrefs.GetInt("FT_TutorialSalad", 1) > 0 ? true : false;
			availableDessert = PlayerPrefs.GetInt("FT_TutorialDessert", 1) > 0 ? true : false;
			availableWarmer = PlayerPrefs.GetInt("FT_TutorialWarmer", 1) > 0 ? true : false;
			availableDirt = PlayerPrefs.GetInt("FT_TutorialDirt", 1) > 0 ? true : false;
			availableTrashBurnt = PlayerPrefs.GetInt("FT_TutorialTrashBurnt", 1) > 0 ? true : false;
			availableTrashJuice = PlayerPrefs.GetInt("FT_TutorialTrashJuice", 1) > 0 ? true : false;
			availableTrashDessert = PlayerPrefs.GetInt("FT_TutorialTrashDessert", 1) > 0 ? true : false;
		}

		public static void ResetTutorials()
		{
			availableWelcome = true;
			availableCustomerTime = true;
			availableLevelTime = true;
			availableFryer = true;
			availableCorndog = true;
			availableSauce = true;
			availableSalad = true;
			availableDessert = true;
			availableWarmer = true;
			availableDirt = true;
			availableTrashBurnt = true;
			availableTrashJuice = true;
			availableTrashDessert = true;
		}

		public static void EndAllTutorials()
		{
			availableWelcome = false;
			availableCustomerTime = false;
			availableLevelTime = false;
			availableFryer = false;
			availableCorndog = false;
			availableSauce = false;
			availableSalad = false;
			availableDessert = false;
			availableWarmer = false;
			availableDirt = false;
			availableTrashBurnt = false;
			availableTrashJuice = false;
			availableTrashDessert = false;
		}
    }
}
