using UnityEngine;

namespace GalleNo.FoodTruck
{
  // The kitchen's dishes: dishes[i].id == i. A dish is made when the ingredients put
  // together equal its ingredients (types and states); FindDish tells whether a
  // combination is on the way to some dish.
  public class BMMenuCard : MonoBehaviour
  {
    private static BMMenuCard instance;
    private static BMFoodContainer tempContainer;
    public BMFoodContainer[] dishes;
    private bool[] available = new bool[0];
    private int availableSize;

    public static BMMenuCard GetInstance()
    {
      return BMMenuCard.instance;
    }

    private void Awake()
    {
      // The card that woke last becomes the instance.
      BMMenuCard.instance = this;
      foreach (BMFoodContainer dish in this.dishes)
        dish.Init();
      BMUserCareer.UpdateDishesLock();
    }

    private void OnDestroy()
    {
      // The instance is cleared only if it is still this card, so destroying an older card leaves
      // a newer one in place.
      if (object.ReferenceEquals(BMMenuCard.instance, this))
        BMMenuCard.instance = null;
    }

    public GameObject GetDish(int id)
    {
      // id indexes dishes directly; an id outside the array throws.
      return this.dishes[id].gameObject;
    }

    public bool FindDish(BMFoodContainer container)
    {
      foreach (BMFoodContainer dish in this.dishes)
      {
        if (container.CompareSimilarIngredients(dish, true))
          return true;
      }
      return false;
    }

    public GameObject CreateDish(BMFoodContainer container)
    {
      foreach (BMFoodContainer dish in this.dishes)
      {
        if (dish.CompareIngredients(container, true))
        {
          // The first matching dish in array order is cloned and activated. CreateDish returns
          // null when no dish matches.
          GameObject dishObject = Object.Instantiate<GameObject>(dish.gameObject);
          dishObject.SetActive(true);
          return dishObject;
        }
      }
      return null;
    }

    // Dish 0 (the empty bowl) is never ordered; the others can be ordered when the
    // equipment of all their ingredients is unlocked.
    public void UpdateAvailableDishes()
    {
      // available[0] is never set and stays false. availableSize counts only dishes from 1 on.
      this.available = new bool[this.dishes.Length];
      this.availableSize = 0;
      for (int index = 1; index < this.dishes.Length; ++index)
      {
        this.available[index] = this.dishes[index].IsAvailable();
        if (this.available[index])
          ++this.availableSize;
      }
    }

    public bool IsAvailable(int id)
    {
      // Before UpdateAvailableDishes runs, the array is empty, so every id reads as unavailable.
      return id >= 0 && id < this.available.Length && this.available[id];
    }

    public int GetAvailableSize()
    {
      return this.availableSize;
    }

    public static BMFoodContainer GetTempContainer()
    {
      if (BMMenuCard.tempContainer == null)
      {
        GameObject containerObject = new GameObject("TempContainer");
        // The temp container is inactive and built once. If it was parented to a card that was
        // later destroyed, it compares as null and is built again.
        containerObject.SetActive(false);
        if (BMMenuCard.instance != null)
          containerObject.transform.SetParent(BMMenuCard.instance.transform);
        BMMenuCard.tempContainer = containerObject.AddComponent<BMFoodContainer>();
      }
      return BMMenuCard.tempContainer;
    }
  }
}
