/*
 * Places the active children top-down with padding above the first and below the last, then sizes
 * this content to fit them. ShowItem reads the positions that UpdateLayout wrote, so it should run
 * after UpdateLayout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    // Stacks its active children from the top, each below the one before by its height
    // and the spacing; the content grows to hold them. ShowItem scrolls a child into view.
    public class VerticalLayout : MonoBehaviour {
        public float spacing;
        public float padding;
        public ScrollRect scrollRect;

        public void UpdateLayout() {
            float y = padding;
            float gap = 0f;
            foreach (Transform child in transform) {
                RectTransform rect = child.GetComponent<RectTransform>();
                if (rect == null || !child.gameObject.activeSelf) {
                    continue;
                }
                // The gap is zero before the first placed child, so spacing falls only between
                // children.
                y += gap;
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -y);
                y += rect.sizeDelta.y;
                gap = spacing;
            }

            RectTransform content = GetComponent<RectTransform>();
            // Two children 40 tall, with spacing 10 and padding 5, sit at y -5 and -55, and the
            // content becomes 5+40+10+40+5 = 100 tall.
            content.sizeDelta = new Vector2(content.sizeDelta.x, y + padding);
        }

        public void ShowItem(int index) {
            if (scrollRect == null || index < 0 || index >= transform.childCount) {
                return;
            }

            RectTransform item = transform.GetChild(index).GetComponent<RectTransform>();
            RectTransform content = GetComponent<RectTransform>();
            RectTransform view = (scrollRect.viewport != null) ? scrollRect.viewport : scrollRect.GetComponent<RectTransform>();
            float scrollHeight = content.rect.height - view.rect.height;
            if (item == null || scrollHeight <= 0f) {
                return;
            }

            // A child at -300 in content 1000 tall, in a 400-tall view, gives 1 - 300/600 = 0.5.
            // The index also counts inactive children.
            scrollRect.verticalNormalizedPosition = 1f - Mathf.Clamp01(-item.anchoredPosition.y / scrollHeight);
        }
    }
}
