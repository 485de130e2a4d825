/*
 * Shows a customer's ordered dishes as copies stacked in a centered column under this object.
 * Create clones the given dishes and stores, in three lists, each source, its clone and its base
 * scale. HighlightOrder, Destroy and DestroyAll keep those lists aligned by index, and find a dish
 * by the source reference passed to Create. SetLayer moves the bubble's renderers and the clones
 * together in sorting order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck
{
    // The customer's order bubble: copies of the ordered dishes in a column, and the
    // patience bar (orderFill) that the customer updates.
    public class BMOrderList : MonoBehaviour
    {
        public SpriteRenderer orderFill;
        public float spacing = 0.7f;
        public float dishScale = 0.6f;
        public int dishLayer = 2;
        public float highlightScale = 1.2f;

        List<BMFoodContainer> orders = new List<BMFoodContainer>();
        List<BMFoodContainer> dishes = new List<BMFoodContainer>();
        List<Vector3> dishScales = new List<Vector3>();
        /// <summary>
        /// Cached on first use. Create fills it before cloning, so it holds the bubble's own
        /// renderers and never the dish clones, which SetLayer moves separately.
        /// </summary>
        List<SpriteRenderer> renderers;
        int layer;

        void FindRenderers()
        {
            if (renderers == null)
            {
                renderers = new List<SpriteRenderer>(gameObject.GetComponentsInChildren<SpriteRenderer>());
            }
        }

        public void SetLayer(int layer)
        {
            FindRenderers();
            foreach (SpriteRenderer rend in renderers)
            {
                // Shifts by the change from the previous layer so relative order is kept; going
                // from layer 0 to 5 moves a renderer at 3 to 8.
                rend.sortingOrder += layer - this.layer;
            }
            this.layer = layer;

            foreach (BMFoodContainer dish in dishes)
            {
                dish.SetSortingLayer(layer + dishLayer);
            }
        }

        public void Create(List<BMFoodContainer> foods)
        {
            FindRenderers();
            DestroyAll();

            // Centers the column: 3 dishes with spacing 0.7 give top 0.7 and positions 0.7, 0 and
            // -0.7.
            float top = (foods.Count - 1) * spacing / 2f;
            for (int i = 0; i < foods.Count; i++)
            {
                BMFoodContainer dish = Instantiate(foods[i], transform, false);
                dish.gameObject.SetActive(true);
                dish.transform.localPosition = new Vector3(0f, top - i * spacing, 0f);
                dish.transform.localScale = dish.transform.localScale * dishScale;
                dish.SetSortingLayer(layer + dishLayer);

                orders.Add(foods[i]);
                dishes.Add(dish);
                // Highlighting multiplies this stored scale, so repeated highlights never
                // compound.
                dishScales.Add(dish.transform.localScale);
            }
        }

        int IndexOf(BMFoodContainer food)
        {
            for (int i = 0; i < orders.Count; i++)
            {
                if (orders[i] == food)
                {
                    return i;
                }
            }
            return -1;
        }

        public void HighlightOrder(BMFoodContainer food)
        {
            int highlight = (food != null) ? IndexOf(food) : -1;
            for (int i = 0; i < dishes.Count; i++)
            {
                dishes[i].transform.localScale = (i == highlight) ? dishScales[i] * highlightScale : dishScales[i];
            }
        }

        public void Destroy(BMFoodContainer food)
        {
            int i = IndexOf(food);
            if (i < 0)
            {
                return;
            }

            // Qualified as Object.Destroy because this class's own Destroy method hides the
            // inherited one.
            Object.Destroy(dishes[i].gameObject);
            orders.RemoveAt(i);
            dishes.RemoveAt(i);
            dishScales.RemoveAt(i);
        }

        public void DestroyAll()
        {
            foreach (BMFoodContainer dish in dishes)
            {
                // A clone destroyed elsewhere compares equal to null in Unity and is skipped.
                if (dish != null)
                {
                    Object.Destroy(dish.gameObject);
                }
            }
            orders.Clear();
            dishes.Clear();
            dishScales.Clear();
        }
    }
}
