/*
 * Keeps one process-wide, fixed registry of statistics counters and routes lookups, increments and
 * persistence calls to it. The static constructor fills the list before any static member is first
 * used, so callers never see it empty. Every other method searches or iterates that same list.
 * Load, Save and Reset forward to each entry in list order, and UseIngredient is the only method
 * here that changes a value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class StatisticsManager
	{
		/// <summary>
		/// Shared by all callers; ids 0 to 20 equal each entry's position in the list.
		/// </summary>
		static List<Statistics> statisticsList;

		static StatisticsManager()
		{
            // Ingredient counters are StatisticsIngredient entries that share the UsedIngredients
            // type and are told apart by ingredient; id 19 is a plain counter placed between them.
            statisticsList = new List<Statistics>
            {
                new Statistics(0, StatisticsType.PlayTime),
                new Statistics(1, StatisticsType.CompletedDishes),
                new Statistics(2, StatisticsType.FailedDishes),
                new Statistics(3, StatisticsType.ServedCustomers),
                new Statistics(4, StatisticsType.LostCustomers),
                new Statistics(5, StatisticsType.FastService),
                new Statistics(6, StatisticsType.PerfectService),
                new Statistics(7, StatisticsType.LevelOneStar),
                new Statistics(8, StatisticsType.LevelTwoStars),
                new Statistics(9, StatisticsType.LevelThreeStars),
                new StatisticsIngredient(10, StatisticsType.UsedIngredients, BMIngredient.Type.Milk),
                new StatisticsIngredient(11, StatisticsType.UsedIngredients, BMIngredient.Type.Sausage),
                new StatisticsIngredient(12, StatisticsType.UsedIngredients, BMIngredient.Type.Fish),
                new StatisticsIngredient(13, StatisticsType.UsedIngredients, BMIngredient.Type.Bone),
                new StatisticsIngredient(14, StatisticsType.UsedIngredients, BMIngredient.Type.GreenFodder),
                new StatisticsIngredient(15, StatisticsType.UsedIngredients, BMIngredient.Type.RedFodder),
                new StatisticsIngredient(16, StatisticsType.UsedIngredients, BMIngredient.Type.YellowFodder),
                new StatisticsIngredient(17, StatisticsType.UsedIngredients, BMIngredient.Type.Dessert),
                new StatisticsIngredient(18, StatisticsType.UsedIngredients, BMIngredient.Type.Meat),
                new Statistics(19, StatisticsType.DonatedGadgets),
                new StatisticsIngredient(20, StatisticsType.UsedIngredients, BMIngredient.Type.Carrot)
            };
        }

		public static List<Statistics> GetStatistics()
		{
			// Returns the live list, so changes the caller makes to it affect every later lookup.
			return statisticsList;
		}

		public static Statistics GetStatistics(int id)
		{
			return statisticsList.Find(s => s != null && s.GetId() == id);
		}

		public static Statistics GetStatistics(StatisticsType type)
		{
			// Returns the first match only: for UsedIngredients this is the Milk entry (id 10),
			// never the other ingredient entries.
			return statisticsList.Find(s => s != null && s.GetStatisticsType() == type);
		}

		public static void UseIngredient(BMIngredient.Type type)
		{
			// The exact type test skips subclasses of StatisticsIngredient. For Carrot the search
			// lands on id 20 and adds 1, while an ingredient with no entry changes nothing.
			Statistics statistics = 
				statisticsList.Find(s => s != null 
					&& s.GetStatisticsType() == StatisticsType.UsedIngredients
					&& s.GetType() == typeof(StatisticsIngredient)
					&& ((StatisticsIngredient)s).GetIngredient() == type);

			if(statistics != null)
                statistics.AddValue(1);
        }
		
		public static void Load()
		{
			foreach(Statistics s in statisticsList)
				s.Load();
		}

		public static void Save()
		{
			foreach(Statistics s in statisticsList)
				s.Save();
		}

		public static void Reset()
		{
			foreach(Statistics s in statisticsList)
				s.Reset();
		}
	}
}
