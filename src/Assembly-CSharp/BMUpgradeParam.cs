/*
 * Holds per-level unlock flags and prices for a fixed number of upgrade levels, plus a current
 * level where -1 means none. Reads with out-of-range ids return false or 0, and writes with them
 * are ignored.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class BMUpgradeParam
	{
		public BMUpgradeParam(int count)
		{
			// A count below 1 becomes 1, so the arrays are never empty.
			if (count < 1)
			{
				count = 1;
			}
			this.count = count;
			this.isAvailable = new bool[this.count];
			this.upgradePrice = new float[this.count];
		}

		public int Count()
		{
			return this.count;
		}

		public void SetCurrentLevel(int id)
		{
			// With a count of 3, an id of 5 becomes 2 and an id of -4 becomes -1.
			this.currentLevel = Mathf.Clamp(id, -1, this.count - 1);
		}

		public int GetCurrentLevel()
		{
			return this.currentLevel;
		}

		public bool IsAvailable(int id)
		{
			return id >= 0 && id < this.count && this.isAvailable[id];
		}

		public virtual void Unlock(int id)
		{
			if (id >= 0 && id < this.count)
			{
				this.isAvailable[id] = true;
			}
		}

		public float GetUpgradePrice()
		{
			// At level -1 this returns 0.
			return this.GetUpgradePrice(this.currentLevel);
		}

		public float GetUpgradePrice(int id)
		{
			if (id >= 0 && id < this.count)
			{
				return this.upgradePrice[id];
			}
			return 0f;
		}

		public void SetUpgradePrice(int id, float value)
		{
			if (id >= 0 && id < this.count)
			{
				this.upgradePrice[id] = value;
			}
		}

		/// <summary>
		/// Keeps the count and the arrays, and clears their contents.
		/// </summary>
		public virtual void Reset()
		{
			this.currentLevel = -1;
			for (int i = 0; i < this.count; i++)
			{
				this.isAvailable[i] = false;
				this.upgradePrice[i] = 0f;
			}
		}

		protected bool[] isAvailable;

		protected float[] upgradePrice;

		protected int currentLevel = -1;

		protected int count = 1;
	}
}
