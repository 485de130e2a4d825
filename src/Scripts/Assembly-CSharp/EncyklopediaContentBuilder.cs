/*
 * Builds a vertical encyclopedia list at Start with one row for each dish made of more than one
 * ingredient, each row instantiated from a Resources prefab and spaced by barsOffsetY. Rows are
 * ordered by the position in BMUserCareer.levelInfo of the first level that unlocks the dish. Each
 * row is given the single-ingredient entries that match its ingredients. The row whose dish id
 * equals the static currentElementID gets the new visuals, and the scrollbar is moved to it at the
 * end of the frame. OnScrollingContent then switches rows on only while they are near the
 * viewport.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalleNo.FoodTruck
{
    public class EncyklopediaContentBuilder : MonoBehaviour
    {
        public float barsOffsetY = -100.0f;
        public static int currentElementID = 0;

        public GameObject content;
        public RectTransform viewPort;
        public Scrollbar verticalScroll;

        float currOffsetY;

        public void Start()
        {
            // Starting at half a bar centres rows in their slots: with -100, rows sit at -50,
            // -150, -250 and so on.
            currOffsetY = barsOffsetY/2.0f;
            InitBuild();
        }

        public void OnScrollingContent()
        {
            Transform contentTransform = content.transform;
            foreach (Transform child in contentTransform)
            {
                // A row stays active while its vertical distance from the viewport's origin is
                // under the viewport height plus one bar height (100 with the default).
                bool isActive = Mathf.Abs(viewPort.InverseTransformPoint(child.position).y) < viewPort.rect.height + -barsOffsetY;
                if (isActive != child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(isActive);
                }
            }
        }

        private void InitBuild()
        {
            BMFoodContainer[] dishes = BMMenuCard.GetInstance().dishes;

            List<BMFoodContainer> combinedDishes = dishes.Where(x => x.GetIngredients().Count > 1)
                      .OrderBy(y => Array.IndexOf(BMUserCareer.levelInfo, BMUserCareer.levelInfo.FirstOrDefault(z => z.unlockDish == y.id)))
                      .ToList();
            List<BMFoodContainer> ingredients = dishes.Where(x => x.GetIngredients().Count == 1).ToList();

            RectTransform contentRectTransform = content.GetComponent<RectTransform>();
            // Content height is one bar height per combined dish, so 5 dishes give 500.
            contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, -barsOffsetY * combinedDishes.Count);

            SetDescriptions(combinedDishes, ingredients, content);
        }

        private void SetDescriptions(List<BMFoodContainer> dishes, List<BMFoodContainer> ingredients, GameObject content)
        {
            GameObject descriptionPrefab = Resources.Load<GameObject>("EncyklopediaDescription");

            foreach (BMFoodContainer dish in dishes)
            {
                GameObject newDescription = Instantiate(descriptionPrefab);
                newDescription.transform.SetParent(content.transform);
                newDescription.transform.localScale = descriptionPrefab.transform.localScale;
                newDescription.transform.localPosition = descriptionPrefab.transform.position + Vector3.up * currOffsetY;

                List<BMFoodContainer> currIngredients = new List<BMFoodContainer>();
                foreach (BMIngredient ingredient in dish.GetIngredients())
                {
                    // First throws if no single-ingredient entry contains this ingredient.
                    currIngredients.Add(ingredients.Where(x => x.GetIngredients().Contains(ingredient)).First());
                }

                EncyklopediaContentDescription currentDescriptionContent = newDescription.GetComponent<EncyklopediaContentDescription>().InitDescription(dish, currIngredients);
                // This advances only after the row is placed, so the next row lands one bar lower.
                currOffsetY += barsOffsetY;

                SetScrollPosition(dish.id, newDescription.transform.localPosition.y);
                SetNewVisuals(currentDescriptionContent, dish.id);
            }
        }

        private void SetNewVisuals(EncyklopediaContentDescription descriptionContent, int orderID)
        {
            descriptionContent.ShowNewVisuals(orderID == currentElementID);
        }

        private void SetScrollPosition(int orderID, float y)
        {
            if (currentElementID == orderID)
            {
                RectTransform contentRectTransform = content.GetComponent<RectTransform>();
                // For example, with y = -250, barsOffsetY = -100 and a height of 500: 1 - |-250 +
                // 200| / 500 = 0.9.
                float snapPercentage = 1.0f - Mathf.Abs(y - barsOffsetY * 2.0f) / contentRectTransform.sizeDelta.y;
                StartCoroutine(DelayedSetScroll(snapPercentage));
            }
        }

        IEnumerator DelayedSetScroll(float scrollPercentage)
        {
            // Waiting lets the scroll view take in the resized content before the value is set.
            yield return new WaitForEndOfFrame();
            verticalScroll.value = scrollPercentage;
        }
    }
}
