/*
 * When it wakes, picks one of 25 sprites from a 5 by 5 table using the upgrade levels of one or
 * two ingredient types.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
  [System.Serializable]
  public class BMIngredientVersion : MonoBehaviour
  {
    [SerializeField]
    [Range(1f, 2f)]
    public int size = 1;
    [HideInInspector]
    [SerializeField]
    public BMIngredient.Type[] types = new BMIngredient.Type[2];
    [HideInInspector]
    [SerializeField]
    public int[] typesSize = new int[2];
    [HideInInspector]
    [SerializeField]
    public Sprite[] sprites = new Sprite[25];
    public SpriteRenderer spriteRenderer;

    private void Awake()
    {
      if (this.spriteRenderer == null)
        return;
      int firstUpgrade = Mathf.Clamp(BMIngredient.GetUpgrade(this.types[0]), 0, 4);
      int secondUpgrade = 0;
      if (this.size > 1)
        secondUpgrade = Mathf.Clamp(BMIngredient.GetUpgrade(this.types[1]), 0, 4);
      // Row-major index with both levels clamped to 0–4: first level 3 and second level 2 give
      // sprite 13; with size 1 the second level stays 0.
      this.spriteRenderer.sprite = this.sprites[firstUpgrade + secondUpgrade * 5];
    }

    public void SetUpgrade(int lvl)
    {
      int upgrade = Mathf.Clamp(lvl, 0, 4);
      // Uses only the first row of the table, so the second type's level plays no part here.
      this.spriteRenderer.sprite = this.sprites[upgrade + 0 * 5];
    }
  }
}
