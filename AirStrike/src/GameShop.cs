/*
 * Shows the shop grid. Each box is named "ShopBox" plus an item id and is labelled with that
 * item's money price and name. A button named "Buy" plus an id starts an IAP purchase for that id.
 * Whether the user holds item 12 decides which boxes show and how many fit per line.
 */
using UnityEngine;

public class GameShop : MonoBehaviour
{   
    public GameObject[] shopboxes;
    public GameObject grid;
	void Start ()
    {
        Refresh();	
	}
	
	void Update ()
    {	
	}
    public void ButtonMessage()
    {
        // Clicks are ignored unless the game manager is in the shop state.
        if (GameManager.current_state.state != State.Shop) return;
        AudioController.Play("click_button");
         
        switch (UIButton.current.name)
        {
            case "Back":
                Close();
                break;          
            default:
                int itemprice_id = 0;    
                if (UIButton.current.name.Contains("Buy"))
                {   
                    // "Buy5" parses to 5; a "Buy" name without an integer suffix makes int.Parse
                    // throw.
                    itemprice_id = int.Parse(UIButton.current.name.Replace("Buy",string.Empty));
                    IAPManager.Instance.Purchase(itemprice_id, gameObject);
                    Debug.Log("itemprice_id:" + itemprice_id);
                }                
                break;
        }
    }  
    private void Close()
    {
        GameManager.Instance.SwitchTo(null, null, EnterExitState.BackUI);   
    }
    private void Refresh()
    {
        //When user has bought special_price items then hide normal items.
        if (UserData.Instance.getUserItemInfoByItemId(12) != null)
        {
            // Holding item 12 gives 5 boxes per line and otherwise 6. This is set before the boxes
            // are toggled and the grid is repositioned.
            grid.GetComponent<UIGrid>().maxPerLine = 5;
        }
        else
        {
            grid.GetComponent<UIGrid>().maxPerLine = 6;
        }
        for (int i = 0; i < shopboxes.Length; i++)
        {
            RefreshShopBox(i);
        }
        grid.GetComponent<UIGrid>().Reposition();      
    }
    private void RefreshShopBox(int idx)
    {
        Price money_price;
        ItemPrice itemprice;
        // For example, "ShopBox20" gives id 20, and the buy button looked up is then "Buy20".
        int item_id = int.Parse(shopboxes[idx].name.Replace("ShopBox", string.Empty));
        money_price = ItemPriceConfig.Instance.getPriceByIdAndUnit(item_id, "Money");
        itemprice = ItemPriceConfig.Instance.getItemPrice(item_id);             
        // A missing money price or item price leaves that label untouched.
        if (money_price != null)
        {            
            shopboxes[idx].transform.FindChild("Buy" + item_id).FindChild("Label").GetComponent<UILabel>().text = "$" + money_price.price + " " +Localization.Get("GameShop.Buy");
        }
        if (itemprice != null)
        {
            shopboxes[idx].transform.FindChild("Desc").GetComponent<UILabel>().text = itemprice.name;
        }

        

        // Box 20's image follows which of planes 1 and 4 the user has; if both, plane 4's sprite
        // wins because it is set last.
        if (item_id == 20)
        {
            if (UserData.Instance.getUserPlane(1) != null)
            {
                shopboxes[idx].transform.FindChild("Image").GetComponent<UISprite>().spriteName = "unlock_all_plane_1";
            }
            if (UserData.Instance.getUserPlane(4) != null)
            {
                shopboxes[idx].transform.FindChild("Image").GetComponent<UISprite>().spriteName = "unlock_all_plane_4";
            }
        }
        // With item 12 held, the boxes for items 12 and 0 are hidden and the box at index 6 is
        // shown; otherwise the reverse. The index check runs last, so it decides the box at
        // position 6 whatever its id.
        if (UserData.Instance.getUserItemInfoByItemId(12) != null)
        {
            if (item_id == 12 ||
                item_id == 0)
            {
                shopboxes[idx].SetActive(false);
            }
            if (idx == 6)
            {
                shopboxes[idx].SetActive(true);
            }
        }
        else
        {
            if (item_id == 12||
                item_id == 0)
            {
                shopboxes[idx].SetActive(true);
            }
            if (idx == 6)
            {
                shopboxes[idx].SetActive(false);
            }
        }
    }
}
