/*
 * Spawns the MoneyChangeEffect prefab from Resources and shows a signed amount, coloured for gain
 * or loss.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class MoneyChangeEffect : MonoBehaviour
	{
		public Text changeTxt;
		public Color gainColor;
		public Color loseColor;

		public void SetMoneyValue(float change)
		{
			// The cast truncates toward zero: 12.7 shows "+12 $", -3.9 shows "-3 $", and 0 shows
			// "0 $" in the loss colour.
			changeTxt.text = string.Format("{0}{1} $", change > 0 ? "+" : string.Empty, (int)change);
			changeTxt.color = change > 0 ? gainColor : loseColor;
		}

		public static void Instantiate(float money, Vector3 position)
		{
			GameObject newObject = Instantiate(Resources.Load<GameObject>("MoneyChangeEffect"), position, Quaternion.identity);
			newObject.GetComponent<MoneyChangeEffect>().SetMoneyValue(money);
		}
	}
}
