/*
 * Holds a food item's ingredient components and sprite renderers, gathered from its whole
 * transform hierarchy when it wakes, and answers price, availability and recipe-matching questions
 * over that ingredient list. Awake records the x scale and collects renderers once, then calls the
 * virtual Init, which subclasses can override to fill the list another way. The renderer list
 * drives both the pulsing colour warning in Update and the relative sorting-order shifts. The
 * ingredient list drives the price sums and the comparisons used to check one container against
 * another.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMFoodContainer : MonoBehaviour
  {
    public int id;
    /// <summary>
    /// Taken from the x scale only, so a non-uniform starting scale becomes uniform when
    /// ResetToScaleInUse rebuilds it.
    /// </summary>
    protected float defaultScale;
    /// <summary>
    /// Sorting offset last applied to every renderer; it starts at 0, so the first SetSortingLayer
    /// call adds its whole value.
    /// </summary>
    protected int layer;
    protected bool colorIndicator;
    protected Color color;
    [HideInInspector]
    public bool isUnlocked = true;
    protected List<BMIngredient> ingredientsList = new List<BMIngredient>();
    protected List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();
    protected float scaleInUse = 1f;
    public static readonly Color redIndicator = new Color(1f, 0.5f, 0.3f);

    public virtual void Awake()
    {
      this.defaultScale = this.gameObject.transform.localScale.x;
      this.spriteRendererList.Clear();
      this.FindAllSpriteRenderer(this.transform);
      this.Init();
    }

    public virtual void Init()
    {
      this.ingredientsList.Clear();
      this.FindAllIngredients(this.transform);
    }

    public virtual void Update()
    {
      if (!this.colorIndicator)
        return;
      // PingPong(t × 1.5, 1) runs from 0 to 1 and back every 4/3 seconds, so the tint swings
      // between white and redIndicator, with one shared colour on all renderers.
      this.color = Color.Lerp(Color.white, BMFoodContainer.redIndicator, Mathf.PingPong(Time.time * 1.5f, 1f));
      foreach (SpriteRenderer spriteRenderer in this.spriteRendererList)
        spriteRenderer.color = this.color;
    }

    public void SetColorIndicator(bool active)
    {
      // Renderers are reset to white only when the state changes, so switching off leaves no
      // leftover tint and repeating the same value does nothing.
      if (this.colorIndicator != active)
      {
        foreach (SpriteRenderer spriteRenderer in this.spriteRendererList)
          spriteRenderer.color = Color.white;
      }
      this.colorIndicator = active;
    }

    private void FindAllSpriteRenderer(Transform parent)
    {
      // Depth-first walk that includes the root itself; only one SpriteRenderer per object is
      // taken.
      SpriteRenderer spriteRenderer = parent.GetComponent<SpriteRenderer>();
      if (spriteRenderer != null)
        this.spriteRendererList.Add(spriteRenderer);
      for (int index = 0; index < parent.childCount; ++index)
        this.FindAllSpriteRenderer(parent.GetChild(index));
    }

    private void FindAllIngredients(Transform parent)
    {
      // Unlike the renderer search, every BMIngredient component on an object is added, so one
      // object can add several ingredients.
      foreach (BMIngredient ingredient in parent.GetComponents<BMIngredient>())
        this.ingredientsList.Add(ingredient);
      for (int index = 0; index < parent.childCount; ++index)
        this.FindAllIngredients(parent.GetChild(index));
    }

    private void AddSortingLayer(int add)
    {
      if (add == 0)
        return;
      foreach (Renderer spriteRenderer in this.spriteRendererList)
        spriteRenderer.sortingOrder += add;
    }

    public void SetSortingLayer(int layer)
    {
      // Shifts by the difference from the last applied value: from 0, SetSortingLayer(3) adds 3 to
      // every order, then SetSortingLayer(1) adds -2, keeping each renderer's own offset.
      this.AddSortingLayer(layer - this.layer);
      this.layer = layer;
    }

    public float GetPrice()
    {
      float price = 0.0f;
      for (int index = 0; index < this.ingredientsList.Count; ++index)
        price += BMIngredient.GetPrice(this.ingredientsList[index].type);
      return price;
    }

    public float GetPrice(int level)
    {
      float price = 0.0f;
      for (int index = 0; index < this.ingredientsList.Count; ++index)
        price += BMIngredient.GetPrice(this.ingredientsList[index].type, level);
      return price;
    }

    public float GetScale()
    {
      return this.defaultScale;
    }

    public float GetScaleInUse()
    {
      return this.scaleInUse;
    }

    public void SetScaleInUse(float value)
    {
      this.scaleInUse = value;
    }

    public void ResetToScaleInUse()
    {
      // Final scale is uniform: defaultScale 2 and scaleInUse 0.5 give (1, 1, 1).
      this.transform.localScale = Vector3.one * this.GetScale() * this.GetScaleInUse();
    }

    public List<BMIngredient> GetIngredients()
    {
      // Returns the live list, so changes made by callers change this container.
      return this.ingredientsList;
    }

    public bool ExistsIngredients(BMIngredient.Type type)
    {
      foreach (BMIngredient ingredient in this.ingredientsList)
      {
        if (ingredient.type == type)
          return true;
      }
      return false;
    }

    public bool IsAvailable()
    {
      // An empty list counts as available, since the loop never runs.
      for (int index = 0; index < this.ingredientsList.Count; ++index)
      {
        if (!BMIngredient.IsAvailable(this.ingredientsList[index].type))
          return false;
      }
      return true;
    }

    public bool CompareIngredients(BMFoodContainer container, bool checkState)
    {
      // Equal counts plus a distinct partner for every ingredient here make this multiset
      // equality: [Bowl, Milk] equals [Milk, Bowl] but not [Bowl, Milk, Fish].
      return this.ingredientsList.Count == container.ingredientsList.Count && this.CompareSimilarIngredients(container, checkState);
    }

    /// <summary>
    /// True when each ingredient here pairs with a distinct one of the same type in the other
    /// container, and the same state if checkState is set; the other may hold extras, so [Bowl] is
    /// similar to [Bowl, Milk].
    /// </summary>
    public bool CompareSimilarIngredients(BMFoodContainer container, bool checkState)
    {
      int count = this.ingredientsList.Count;
      int otherCount = container.ingredientsList.Count;
      // Marks partners already used, so duplicates must match separately: [Milk, Milk] against
      // [Milk] fails on the second Milk.
      bool[] matched = new bool[otherCount];
      for (int index = 0; index < count; ++index)
      {
        bool found = false;
        for (int otherIndex = 0; otherIndex < otherCount; ++otherIndex)
        {
          // With checkState, a same-type partner in another state is passed over and the search
          // goes on to later entries.
          if (!matched[otherIndex] && this.ingredientsList[index].type == container.ingredientsList[otherIndex].type)
          {
            bool sameState = true;
            if (checkState)
              sameState = this.ingredientsList[index].state == container.ingredientsList[otherIndex].state;
            if (sameState)
            {
              matched[otherIndex] = true;
              found = true;
              break;
            }
          }
        }
        if (!found)
          return false;
      }
      return true;
    }

    public static BMFoodContainer GetTempContainer(List<BMIngredient> ingredients)
    {
      BMFoodContainer tempContainer = BMMenuCard.GetTempContainer();
      // Puts the caller's list into the shared temporary container by reference, so later changes
      // to that list show through and the previous list is dropped.
      tempContainer.ingredientsList = ingredients;
      return tempContainer;
    }
  }
}
