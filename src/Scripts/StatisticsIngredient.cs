/*
 * A statistics counter that also records which ingredient it counts, while storage still keys on
 * the id alone.
 */
namespace GalleNo.FoodTruck
{
	public class StatisticsIngredient : Statistics
	{
		BMIngredient.Type ingredient;

		public StatisticsIngredient(int id, StatisticsType type, BMIngredient.Type ingredient) : base(id, type)
		{
			this.ingredient = ingredient;
		}

		public BMIngredient.Type GetIngredient()
		{
			return ingredient;
		}
	}
}
