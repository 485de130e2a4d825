/*
 * Holds one float counter per id, kept in PlayerPrefs under "FT_Stat" followed by the id. Load
 * gives 0 when that key is absent, and Reset clears only the value in memory until Save runs.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class Statistics
	{
		int id;
		StatisticsType type;
		float value;

		public Statistics(int id, StatisticsType type)
		{
			this.id = id;
			this.type = type;
		}

		public int GetId()
		{
			return id;
		}

		public StatisticsType GetStatisticsType()
		{
			return type;
		}

		public float GetValue()
		{
			return value;
		}

		public void AddValue(float value)
		{
			this.value += value;
		}

		public void SetValue(float value)
		{
			this.value = value;
		}

		public void Load()
		{
			value = PlayerPrefs.GetFloat("FT_Stat" + id, 0f);
		}

		public void Save()
		{
			PlayerPrefs.SetFloat("FT_Stat" + id, value);
		}

		public void Reset()
		{
			value = 0f;
		}
	}
}
