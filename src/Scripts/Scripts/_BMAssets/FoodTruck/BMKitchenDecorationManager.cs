/*
 * Sets the kitchen's decoration sprites once on wake. The environment sprite follows the level's
 * theme, and the chairs, umbrellas, fence and plants follow their current decoration upgrade
 * levels.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMKitchenDecorationManager : MonoBehaviour
  {
    public SpriteRenderer[] environmentRenderer;
    public Sprite[] environmentSprite;
    public SpriteRenderer[] chairsRenderer;
    public Sprite[] chairsSprite;
    public SpriteRenderer[] umbrellasRenderer;
    public Sprite[] umbrellasSprite;
    public SpriteRenderer[] fenceRenderer;
    public Sprite[] fenceSprite;
    public SpriteRenderer[] plantsRenderer;
    public Sprite[] plantsSprite;

    private void Awake()
    {
      // Same theme mapping as the gameplay music, level ID / 15 capped at 3; each sprite array
      // needs an entry for every theme or upgrade level it can be indexed by.
      this.SetSprite(this.environmentRenderer, this.environmentSprite[Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3)]);
      this.SetSprite(this.chairsRenderer, this.chairsSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Chairs].GetCurrentLevel()]);
      this.SetSprite(this.umbrellasRenderer, this.umbrellasSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Umbrellas].GetCurrentLevel()]);
      this.SetSprite(this.fenceRenderer, this.fenceSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Fence].GetCurrentLevel()]);
      this.SetSprite(this.plantsRenderer, this.plantsSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Plants].GetCurrentLevel()]);
    }

    private void SetSprite(SpriteRenderer[] renderers, Sprite sprite)
    {
      // One sprite is shared by every renderer in the group.
      foreach (SpriteRenderer spriteRenderer in renderers)
        spriteRenderer.sprite = sprite;
    }
  }
}
