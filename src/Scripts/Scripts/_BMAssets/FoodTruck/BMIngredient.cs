/*
 * Describes one ingredient by type and cooking state and maps each type to an equipment slot in
 * the career data. That slot then decides the ingredient's price, its upgrade level and whether it
 * can be used.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMIngredient : MonoBehaviour
  {
    /// <summary>
    /// Indexed by Type: entry i is the equipment index for type i, so its order must follow the
    /// Type enum; the 12 entries cover every type before Length, with Gadget mapped to index 0.
    /// </summary>
    public static int[] equipmentType = BMIngredient.CreateEquipmentType();
    public BMIngredient.Type type;
    public BMIngredient.State state;

    private static int[] CreateEquipmentType()
    {
      return new int[12]
      {
        BMEquipmentParam.Bowls,
        BMEquipmentParam.MilkDispenser,
        BMEquipmentParam.SausageFridge,
        BMEquipmentParam.FishFridge,
        BMEquipmentParam.Toaster,
        BMEquipmentParam.GreenFodder,
        BMEquipmentParam.RedFodder,
        BMEquipmentParam.Meat,
        BMEquipmentParam.Dessert,
        BMEquipmentParam.YellowFodder,
        BMEquipmentParam.Carrot,
        0
      };
    }

    public static float GetPrice(BMIngredient.Type type)
    {
      // Price comes from the mapped equipment, so types sharing a slot share a price.
      return BMUserCareer.equipment[BMIngredient.equipmentType[(int) type]].GetPrice();
    }

    public static float GetPrice(BMIngredient.Type type, int level)
    {
      return BMUserCareer.equipment[BMIngredient.equipmentType[(int) type]].GetPrice(level);
    }

    public static bool IsAvailable(BMIngredient.Type type)
    {
      return BMIngredient.IsAvailable((int) type);
    }

    public static bool IsAvailable(int type)
    {
      // Only this overload checks the range; the Type overloads index the table directly.
      if (type < 0 || type >= (int) BMIngredient.Type.Length)
        return false;
      BMEquipmentParam bmEquipmentParam = BMUserCareer.equipment[BMIngredient.equipmentType[type]];
      // Needs an equipment level of at least 0 and an unlock level no higher than the career's
      // current level.
      return bmEquipmentParam.GetCurrentLevel() >= 0 && bmEquipmentParam.GetUnlockLevel() <= BMUserCareer.currentLevel;
    }

    public static int GetUpgrade(BMIngredient.Type type)
    {
      return BMUserCareer.equipment[BMIngredient.equipmentType[(int) type]].GetCurrentLevel();
    }

    public enum State
    {
      Normal,
      Cooked,
      Fried,
      Burnt,
      Overdone,
      Done,
    }

    public enum Type
    {
      Bowl,
      Milk,
      Sausage,
      Fish,
      Bone,
      GreenFodder,
      RedFodder,
      Meat,
      Dessert,
      YellowFodder,
      Carrot,
      Gadget,
      /// <summary>
      /// Count marker, not a real type; used as the upper bound in IsAvailable.
      /// </summary>
      Length,
    }
  }
}
