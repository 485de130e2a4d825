/*
 * Builds a food item from a configured list of ingredient prefabs: each is copied as a child at
 * the local origin, then per-index position, scale, z rotation and sorting order go to each
 * child's first child. Only after that does the base Awake collect renderers. Init is overridden
 * so the ingredient list comes from the configured prefab references instead of a hierarchy
 * search.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMFoodCreator : BMFoodContainer
  {
    public List<BMIngredient> ingredients;
    public List<Vector2> rendPos;
    public List<Vector2> rendScale;
    public List<float> rendRotZ;
    public List<int> orders;

    public override void Awake()
    {
      // Children must exist before base.Awake, since it gathers sprite renderers from the
      // hierarchy and then calls Init.
      this.CreateIngredients();
      this.SetupIngredients();
      base.Awake();
    }

    public void CreateIngredients()
    {
      foreach (BMIngredient ingredient in this.ingredients)
      {
        if (!(ingredient == null))
        {
          GameObject ingredientObject = Object.Instantiate<GameObject>(ingredient.gameObject);
          ingredientObject.transform.SetParent(this.transform);
          ingredientObject.transform.localPosition = Vector3.zero;
        }
      }
    }

    public void SetupIngredients()
    {
      // Entry i goes to transform child i, so the lists follow child order; a null prefab creates
      // no child and shifts later entries. Each child needs a child of its own, and the order loop
      // needs a SpriteRenderer on it.
      for (int index = 0; index < this.transform.childCount && index < this.rendPos.Count; ++index)
        this.transform.GetChild(index).GetChild(0).localPosition = this.rendPos[index];
      for (int index = 0; index < this.transform.childCount && index < this.rendScale.Count; ++index)
        this.transform.GetChild(index).GetChild(0).localScale = this.rendScale[index];
      // Keeps the current x and y Euler angles and replaces only z.
      for (int index = 0; index < this.transform.childCount && index < this.rendRotZ.Count; ++index)
        this.transform.GetChild(index).GetChild(0).localRotation = Quaternion.Euler(this.transform.GetChild(index).GetChild(0).localRotation.eulerAngles.x, this.transform.GetChild(index).GetChild(0).localRotation.eulerAngles.y, this.rendRotZ[index]);
      for (int index = 0; index < this.transform.childCount && index < this.orders.Count; ++index)
        this.transform.GetChild(index).GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = this.orders[index];
    }

    public override void Init()
    {
      this.ingredientsList.Clear();
      // Adds the configured prefab references, not the instantiated copies, skipping nulls.
      foreach (BMIngredient ingredient in this.ingredients)
      {
        if (!(ingredient == null))
          this.ingredientsList.Add(ingredient);
      }
    }
  }
}
