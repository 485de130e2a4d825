/*
 * Fills one encyclopedia entry that shows a dish and the ingredients that make it. Ingredients are
 * sorted by the unlock level of the equipment each one needs, then placed into fixed image slots.
 * Locked ingredients are dimmed to 40% alpha with a lock shown, and unused slots are hidden. The
 * dish is dimmed the same way when it is not unlocked, and a ribbon can mark the entry as new.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace GalleNo.FoodTruck {
    public class EncyklopediaContentDescription : MonoBehaviour {
        const float disabledIngAlpha = 0.4f;

        public List<Image> ingredientBG;
        public List<Text> plusSigns;
        public List<Image> ingredientImages;
        public List<Image> ingredientLocks;
        public Image dishImage;
        public Image dishLock;
        public GameObject newRibbon;

        public EncyklopediaContentDescription InitDescription(BMFoodContainer dish, List<BMFoodContainer> ingredients)
        {
            // Sorts by the first ingredient of each container only. ToList builds a new sorted
            // list, so the caller's list keeps its order.
            ingredients = ingredients.OrderBy(x => BMUserCareer.equipment[BMIngredient.equipmentType[(int)x.GetIngredients()[0].type]].GetUnlockLevel()).ToList();
            SetDishImage(dish);

            for (int i = 0; i < ingredientImages.Count; i++)
            {
                if (ingredients.Count > i)
                {
                    ingredientImages[i].sprite = ingredients[i].GetComponent<SpriteRenderer>().sprite;
                    // Equipment in the newly unlocked list also counts as unlocked, so freshly
                    // unlocked ingredients show without a lock.
                    if (BMIngredient.IsAvailable(ingredients[i].GetIngredients()[0].type) || BMUserCareer.newUnlockList.Contains(BMIngredient.equipmentType[(int)ingredients[i].GetIngredients()[0].type]))
                    {
                        ingredientLocks[i].enabled = false;
                    }
                    else
                    {
                        DisableIngredient(i);
                    }
                }
                else
                {
                    DisableIngredientSpace(i);
                }

                if (plusSigns.Count > i)
                {
                    // Plus signs sit between ingredients, so sign i shows only when another
                    // ingredient follows slot i; with three ingredients, signs 0 and 1 show.
                    if (ingredients.Count > i + 1)
                    {
                        plusSigns[i].enabled = true;
                    }
                    else
                    {
                        plusSigns[i].enabled = false;
                    }
                }
            }

            // Returns itself so creating and initializing an entry can be chained.
            return this;
        }

        public void ShowNewVisuals(bool shouldShow)
        {
            newRibbon.SetActive(shouldShow);
        }

        private void SetDishImage(BMFoodContainer dish)
        {
            dishImage.sprite = dish.GetComponent<SpriteRenderer>().sprite;

            if(!dish.isUnlocked)
            {
                DisableDishImage();
            } else
            {
                dishLock.enabled = false;
            }
        }

        private void DisableDishImage()
        {
            dishLock.enabled = true;
            Color newColor = dishImage.color;
            newColor.a = disabledIngAlpha;
            dishImage.color = newColor;
        }

        private void DisableIngredientSpace(int i)
        {
            ingredientBG[i].enabled = false;
            ingredientImages[i].enabled = false;
            ingredientLocks[i].enabled = false;
        }

        private void DisableIngredient(int i)
        {
            ingredientLocks[i].enabled = true;
            Color newColor = ingredientImages[i].color;
            newColor.a = disabledIngAlpha;
            ingredientImages[i].color = newColor;
        }
    }
}
