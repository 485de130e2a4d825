/*
 * Shows one equipment card expanded at a time in a scrolling list, collapsing the rest and
 * clearing any decoration selection. Other scenes can ask for a card before this scene loads by
 * calling the static ActiveItem. Start uses that request to pick the first card, and Update
 * consumes it once to scroll the list to that card. Active resets every card to its index order
 * and collapsed state, then expands the chosen card and moves it to the end of the sibling order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
public class BMEquipmentScroll : MonoBehaviour 
{
    public GameObject infoBG_food;
    public GameObject infoBG_decoration;

    /// <summary>
    /// Static, so a request made from another scene is still here when this scene starts; Update
    /// clears both fields after using them.
    /// </summary>
    public static bool 	startActive = false;
    public static int 	startActiveItem;
    public ScrollRect 	scrollRect;

	public BMEquipmentItem[] items;
    public Scrollbar scrollBar;
	public BMDecorationScroll decorationScroll;

    public int currentItem;

	void Start () 
	{
		// An out-of-range request falls back to the first card.
		if(startActiveItem < 0 || startActiveItem >= items.Length)
		{
			startActiveItem = 0;
		}

		Active(startActiveItem);
        UpdatePanel();
    }
	
	void Update () 
	{
        if(startActive)
        {
            items[startActiveItem].SetActive(true);

            UnselectDecoration();

            RectTransform content = scrollRect.gameObject.GetComponent<RectTransform>();
            // With 10 cards of inactive size 100 and a view height of 400, normalHeight is 600,
            // and card 3 gives startPos 1 - 300/600 = 0.5.
            float normalHeight = items.Length * BMEquipmentItem.inactiveSize - content.rect.height;
            float startPos = normalHeight > 0f ? 1f - BMEquipmentItem.inactiveSize * startActiveItem / normalHeight : 1f;

            startPos = (startPos < 0f)? 0f: startPos;

            scrollRect.verticalNormalizedPosition = startPos;
            // With 10 cards and card 3, the value is (13 - 3) / 13, about 0.77.
            scrollBar.value = (items.Length + 3f - startActiveItem) / (items.Length + 3f);
            
            startActiveItem = 0;
            startActive = false;
        }
	}

    void UnselectDecoration()
    {
			
		infoBG_food.SetActive (true);
		infoBG_decoration.SetActive (false);
		
		foreach(BMUpgradeItem item in decorationScroll.items)
		{
			item.SetActive(false);
		}

    }
	
	void UpdatePanel()
	{

	}
	public void ActivateByEquipmentId(int id)
	{
	}

	public void Active(int itemID)
	{

		// During the tutorial, only the tutorial's card can be opened; taps on other cards are
		// ignored.
		if (BMTutorialEquipment.isTutorial) 
		{
			if(itemID != BMTutorialEquipment.cardID)
			{
				return;
			}
            BMTutorialEquipment.ActiveCard ();
		}

        UnselectDecoration();

        if (currentItem != itemID)
            SoundsManager.PlaySound(global::SoundsName.screen_open);

        currentItem = itemID;
		// Reset must run first: it collapses every card and restores index order before the chosen
		// card is moved last and expanded.
		Reset();

        items[itemID].gameObject.transform.SetSiblingIndex(items.Length);
        items[itemID].SetActive(true);

		UpdatePanel();

	}

	void Reset()
	{
		for(int i = 0 ; i < items.Length ; ++i)
		{
			items[i].gameObject.transform.SetSiblingIndex(i);
			items [i].SetActive (false);
		}

	}
	
	public int GetCurrentItem()
	{
		return currentItem;
	}

    public static void ActiveItem(int id)
    {
        startActiveItem = id;
        startActive = true;
    }
}
}
