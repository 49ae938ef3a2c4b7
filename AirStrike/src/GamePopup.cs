/*
 * Drives one popup screen, opened through a PopupStateParam that names the panel to show and the
 * screen object sitting beneath it. Start lifts the shared backdrop panel and the named panel
 * above the underlying screen's deepest panel and hides the other panels. It then fills the named
 * panel from user and config data. Clicks reach ButtonMessage, which spends coins, starts
 * purchases, edits control settings and saves user data. It then either closes the popup or stacks
 * a NoCashPanel popup on top of this one. Closing returns to the previous UI state, and the Close
 * button may also request an interstitial ad.
 */
using UnityEngine;
using System.Collections.Generic;
using AirStrike;
using System;

public class GamePopup : MonoBehaviour
{
    public GameObject getfreefuel_btn;
    /// <summary>
    /// Its "Cash" child label shows the coin price of a fuel fill-up, and its "Money" sibling
    /// button shows the money price.
    /// </summary>
    public GameObject cashfuel_btn;
    public GameObject moneyfuel_btn;
    /// <summary>
    /// Its "Timer" child label gets the fuel countdown every frame while NoFuelPanel is shown.
    /// </summary>
    public GameObject wait_btn;
    /// <summary>
    /// Sprite swapped to "lock_map_" plus the selected level id.
    /// </summary>
    public GameObject level_sprite;
    public GameObject cashunlock_btn;
    public GameObject moneyunlock_btn;
    /// <summary>
    /// Label showing the score listed in the selected level's locked info.
    /// </summary>
    public GameObject need_score;
    /// <summary>
    /// RefreshWeapon empties this grid and refills it with one weapon_bar_prefab instance per
    /// missile on the selected plane.
    /// </summary>
    public GameObject weapon_grid;
    public GameObject weapon_bar_prefab;
    /// <summary>
    /// UIInput for the pilot name; NoPilotNamePanel prefills it and Save reads it.
    /// </summary>
    public GameObject input_bar;
    /// <summary>
    /// Each settings array holds an on button and an off button; ButtonOnOff tells them apart by
    /// whether the object name contains "On".
    /// </summary>
    public GameObject[] joystick_btns;
    public GameObject[] vertical_inverse_btns;
    public GameObject[] simple_control_btns;
    public GameObject[] view_btns;

    public GameObject getfreefunds_btn;
    /// <summary>
    /// Buttons named "MoneyCash" plus an item price id. The numeric suffix is parsed both for the
    /// price labels and for the purchase, so a name without an integer suffix makes int.Parse
    /// throw.
    /// </summary>
    public GameObject[] moneycash_btns;

    /// <summary>
    /// Copied from the state parameter; it selects the refresh routine, the per-frame timer and the
    /// ad on close.
    /// </summary>
    string current_panel_name;
    /// <summary>
    /// Screen the popup was opened over, read only for its panel depths.
    /// </summary>
    GameObject last_go;
    void Start()
    {
        // The cast gives null if the current state parameter is not a PopupStateParam, and the
        // next line then throws. This component therefore has to start inside a popup state.
        PopupStateParam current_param = GameManager.current_stateparam as PopupStateParam;
        current_panel_name = current_param.panel_name;
        last_go = current_param.last_gameobject as GameObject;

        // Take the highest depth among the underlying screen's panels, skipping any whose name
        // contains "SideBarPanel". Example: depths 2 and 5 plus a SideBarPanel at 9 give 5.
        UIPanel[] last_UIPanels = last_go.transform.FindChild("Camera").GetComponentsInChildren<UIPanel>();
        int last_panel_depth = 0;      
        for (int i = 0; i < last_UIPanels.Length; i++)
        {
            if (last_UIPanels[i].name.Contains("SideBarPanel")) continue;
            if (last_UIPanels[i].depth > last_panel_depth) last_panel_depth = last_UIPanels[i].depth;
        }
        // With 5 as the base, "Panel" gets depth 6 and the named panel 7, so the named panel draws
        // over the shared backdrop. Every other panel in this popup is deactivated.
        UIPanel[] UIPanels = transform.FindChild("Camera").GetComponentsInChildren<UIPanel>();         
        for (int i = 0; i < UIPanels.Length; i++)
        {
            if (UIPanels[i].name.Equals("Panel"))           
            {
                UIPanels[i].depth = last_panel_depth + 1;
                UIPanels[i].gameObject.SetActive(true);
            }
            else if (UIPanels[i].name.Equals(current_panel_name))
            {
                UIPanels[i].depth = last_panel_depth + 2;
                UIPanels[i].gameObject.SetActive(true);
            }
            else
            {
                UIPanels[i].gameObject.SetActive(false);
            }
        }

        // Filled only after the panel has been activated and ordered.
        Refresh();         
    }
    void Update()
    {
        // Only the fuel panel has a live countdown, so only it is refreshed each frame.
        if (current_panel_name.Equals("NoFuelPanel")) RefreshFuelTimer();
    }
    public void ButtonMessage()
    {
        // Clicks are ignored unless the game manager is in the popup state.
        if (GameManager.current_state.state != State.Popup) return;
        AudioController.Play("click_button");
        // Receives SubtractCoin's return value; a negative value is treated as too few coins.
        int result = -1;
        switch (UIButton.current.name)
        {
            case "GetFreeFuel":
                break;                

            case "CashFuel":
                // Coins are spent only while the tank is below maximum; with a full tank the click
                // only logs.
                if (UserData.Instance.getUserFuel() < UserData.Instance.getMaxFuel())
                {
                    Price price = ItemPriceConfig.Instance.getPriceByIdAndUnit(GameConfig.fill_up_itemprice_id, "Coin");
                    // The coin price is truncated to int before spending. A negative result takes
                    // the NoCashPanel branch and no refill is made.
                    result = UserData.Instance.SubtractCoin((int)price.price);
                    if (result>=0)
                    {
                        UserData.Instance.fillUpTankMax();
                        GameData.Instance.WriteUserData();
                        // Saved before closing so the refill persists; passing false means no ad
                        // is requested.
                        Close(false);
                    }
                    else
                    {
                        // On a shortfall, open NoCashPanel with a z 10 below this popup's. This
                        // popup is given as the screen to stack above, so its depth sets the new
                        // panel depths.
                        PopupStateParam next_param = new PopupStateParam(transform.localPosition.z-10f,this.gameObject);
                        next_param.panel_name = "NoCashPanel";
                        next_param.last_gameobject = this.gameObject;
                        GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), next_param,EnterExitState.OpenUI);
                    }
                }
                else
                {
                    Debug.Log("show the fuel tank was already full");
                }
                break;
                
            case "MoneyFuel":
                // A real-money refill is handed to the IAP manager together with this object; no
                // user data changes here.
                IAPManager.Instance.Purchase(GameConfig.fill_up_itemprice_id, gameObject);
                Debug.Log("itemprice_id:" + GameConfig.fill_up_itemprice_id);
                break;
            case "CashUnlock":
                int selected_level_id = UserData.Instance.getSelectedLevel();
                LevelInfo selected_level = LevelConfig.Instance.GetLevelInfo(selected_level_id);
                // A coin unlock costs the cash value from the selected level's locked info.
                result = UserData.Instance.SubtractCoin(selected_level.locked_info.cash);
                if (result>=0)
                {
                    UserData.Instance.unlockUserLevel(selected_level_id);

                    // Unlocking level 3 or 4 with coins also grants achievement 5, both locally
                    // and through the social manager, but only the first time.
                    if (selected_level_id == 3 || selected_level_id == 4)
                    {
                        if (!UserData.Instance.isUserAchievementUnlocked(5))
                        {
                            UserData.Instance.unlockUserAchievement(5);
                            SocialManager.Instance.UnlockAchievement(5);
                            GameData.Instance.WriteUserData();
                            Debug.Log("Achievement:5 unlocked");
                        }
                    }
                    // Written again regardless of the branch above, so the level unlock itself is
                    // always saved.
                    GameData.Instance.WriteUserData();
                    Close(false);
                }
                else
                {
                    PopupStateParam next_param = new PopupStateParam(transform.localPosition.z - 10f, this.gameObject);
                    next_param.panel_name = "NoCashPanel";
                    next_param.last_gameobject = this.gameObject;
                    GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), next_param, EnterExitState.OpenUI);
                }
                break;
            case "MoneyUnlock":
                // Only levels 3 and 4 map to a real-money unlock product; any other id only logs.
                int unlocked_level_id = UserData.Instance.getSelectedLevel();                
                switch (unlocked_level_id)
                {
                    case 3:
                        IAPManager.Instance.Purchase(GameConfig.unlock_map_3, gameObject);
                        Debug.Log("itemprice_id:" + GameConfig.unlock_map_3);
                        break;
                    case 4:
                        IAPManager.Instance.Purchase(GameConfig.unlock_map_4, gameObject);
                        Debug.Log("itemprice_id:" + GameConfig.unlock_map_4);
                        break;
                    default:
                        Debug.Log("locked_level_id:" + unlocked_level_id);
                        break;
                }
                break;
            case "Close":
                // The Close button is the only dismissal here that passes true and so may request
                // an ad.
                Close(true);
                break;
            case "Continue":
                // The go-to-war event is sent before the popup closes.
                Game.Instance.EventMgr.SendEvent(new OnGoWarEvent());
                Close(false);
                break;
            case "Save":
                // The typed name is passed through FXUtils.RemoveSpecialCharacters before it is
                // stored and saved.
                string name = input_bar.GetComponent<UIInput>().value;
                name = FXUtils.RemoveSpecialCharacters(name);
                UserData.Instance.setPilotName(name);
                GameData.Instance.WriteUserData();
                Close(false);
                break;
            case "Default":
                // Default sets all three control flags to true, repaints the buttons and saves.
                UserData.Instance.setSimpleControl(true);
                UserData.Instance.setInverse(true);
                UserData.Instance.setJoystick(true);
                RefreshControlPanel();
                GameData.Instance.WriteUserData();
                break;
            default:
                // Any other button is decoded from its name. The checks are independent, so a name
                // matching several keywords triggers each branch, and user data is saved for every
                // such click.
                if (UIButton.current.name.Contains("MoneyCash"))
                {
                    int itemprice_id = int.Parse(UIButton.current.name.Replace("MoneyCash",string.Empty));
                    IAPManager.Instance.Purchase(itemprice_id, gameObject);
                    Debug.Log("itemprice_id:" + itemprice_id);
                }
                if (UIButton.current.name.Contains("Joystick"))
                {

                    // A name containing "On" selects true and any other selects false. For
                    // example, "JoystickOn" gives true and "JoystickOff" gives false; the two
                    // setting branches below use the same rule.
                    if (UIButton.current.name.Contains("On"))
                    {
                        UserData.Instance.setJoystick(true);
                    }
                    else
                    {
                        UserData.Instance.setJoystick(false);
                    }
                    RefreshControlPanel();
                }
                if (UIButton.current.name.Contains("VerticalInverse"))
                {

                    if (UIButton.current.name.Contains("On"))
                    {
                        UserData.Instance.setInverse(true);
                    }
                    else
                    {
                        UserData.Instance.setInverse(false);
                    }
                    RefreshControlPanel();
                }
                if (UIButton.current.name.Contains("SimpleControl"))
                {
                    if (UIButton.current.name.Contains("On"))
                    {
                        UserData.Instance.setSimpleControl(true);
                    }
                    else
                    {
                        UserData.Instance.setSimpleControl(false);
                    }
                    RefreshControlPanel();

                }
                GameData.Instance.WriteUserData();
                break;
        }
    }   
    private void Refresh()
    {
        // An unknown panel name matches no case, so nothing is filled.
        switch (current_panel_name)
        {
            case "NoFuelPanel":
                RefreshNoFuelPanel();
                break;
            case "NoCashPanel":
                RefreshNoCashPanel();
                break;
            case "LevelLockedPanel":
                RefreshLevelLockedPanel();
                break;
            case "NoMissilePanel":
                RefreshNoMissilePanel();
                break;
            case "NoPilotNamePanel":
                RefreshNoPilotNamePanel();
                break;
            case "ControlPanel":
                RefreshControlPanel();
                break;
        }

    }
    /// <summary>
    /// Fuel costs are read from the fill-up item price in both coin and money units.
    /// </summary>
    private void RefreshNoFuelPanel()
    {
        Price price_coin = ItemPriceConfig.Instance.getPriceByIdAndUnit(GameConfig.fill_up_itemprice_id, "Coin");
        // The coin price is shown as a plain number, and the money price with a dollar sign and
        // the localized buy word.
        cashfuel_btn.transform.FindChild("Cash").GetComponent<UILabel>().text = price_coin.price.ToString();
        Price price_money = ItemPriceConfig.Instance.getPriceByIdAndUnit(GameConfig.fill_up_itemprice_id, "Money");
        moneyfuel_btn.transform.FindChild("Money").GetComponent<UILabel>().text = "$" + price_money.price + " " + Localization.Get("GamePopup.Buy");

        // Filled once here so the timer shows before the first Update.
        RefreshFuelTimer();
    }
    private void RefreshFuelTimer()
    {
        // Nothing is written while automatic fuel generation is off, and a null countdown keeps
        // the previous text.
        if (FuelMgr.isAutoGenerateFuel)
        {
            string countDown = Game.Instance.FuelMgr.getCountDown();
            if (countDown != null) wait_btn.transform.FindChild("Timer").GetComponent<UILabel>().text = countDown;
        }
    }

    private void RefreshNoCashPanel()
    {        
        for (int i=0;i < moneycash_btns.Length; i++)
        {
            GameObject go = moneycash_btns[i];
            // The price id comes from the name suffix, so "MoneyCash7" gives 7. The label shows
            // that price and the amount as "x" plus its num.
            int itemprice_id = int.Parse(go.name.Replace("MoneyCash", string.Empty));
            Price price = ItemPriceConfig.Instance.getPriceByIdAndUnit(itemprice_id, "Money");
            go.transform.FindChild("Money").GetComponent<UILabel>().text = "$" + price.price + " " + Localization.Get("GamePopup.Buy");
            go.transform.FindChild("Amount").GetComponent<UILabel>().text = "x" + price.num.ToString();
        }
    
    }

    private void RefreshLevelLockedPanel()
    {
        // The level info and the sprite name both come from the selected level id, so level 3
        // shows sprite "lock_map_3".
        LevelInfo selected_level = LevelConfig.Instance.GetLevelInfo(UserData.Instance.getSelectedLevel());

        level_sprite.GetComponent<UISprite>().spriteName = "lock_map_" + UserData.Instance.getSelectedLevel();
        cashunlock_btn.transform.Find("Cash").GetComponent<UILabel>().text = selected_level.locked_info.cash.ToString();
        moneyunlock_btn.transform.Find("Money").GetComponent<UILabel>().text = "$" + selected_level.locked_info.money.ToString() + " " + Localization.Get("GamePopup.Buy");
        need_score.GetComponent<UILabel>().text = selected_level.locked_info.score.ToString();
    }
    private void RefreshNoMissilePanel()
    {
        RefreshWeapon();
    }
    private void RefreshWeapon()
    {
        
        int plane_id = UserData.Instance.getSelectedPlaneId();
        PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(plane_id);
        
        // Bars from an earlier refresh are destroyed before the new ones are added.
        List<UnityEngine.Transform> childs = weapon_grid.GetComponent<UIGrid>().GetChildList();
        if ( childs != null && childs.Count > 0)
        {
            for (int i = 0; i < childs.Count; i++)
            {
                NGUITools.Destroy(childs[i].gameObject);
            }
        }
        // The plane's lock state is passed unchanged to every bar.
        bool isUnLocked = !UserData.Instance.isUserPlaneLocked(plane_id);

        for (int i = 0; i < plane_info.equipment_list.Count; i++)
        {
            // Only equipment whose type is "Missile" gets a bar.
            if (plane_info.equipment_list[i].type.Equals("Missile"))
            {
                GameObject weapon_info = NGUITools.AddChild(weapon_grid, weapon_bar_prefab);
                weapon_info.GetComponent<WeaponBar>().Init(this.gameObject,
                                                                                    plane_info.equipment_list[i].id,plane_info.equipment_list[i].type,isUnLocked);
            }
           
           
        }
        // Reposition lays out the new children, and then the grid's parent is shown.
        weapon_grid.GetComponent<UIGrid>().Reposition();
        weapon_grid.transform.parent.gameObject.SetActive(true);
        
    }
    private void RefreshNoPilotNamePanel()
    {
        // An empty stored name leaves the input at its default contents.
        if ( UserData.Instance.getPilotName().Length>0)
        {
            input_bar.GetComponent<UIInput>().value = UserData.Instance.getPilotName();
            input_bar.transform.FindChild("Label").GetComponent<UILabel>().text = UserData.Instance.getPilotName();
        }
    }
    private void RefreshControlPanel()
    {       
        // Repaints each setting's button pair from the stored flag.
        ButtonOnOff(joystick_btns, UserData.Instance.isJoystick());
        ButtonOnOff(vertical_inverse_btns, UserData.Instance.isInverse());
        ButtonOnOff(simple_control_btns, UserData.Instance.isSimpleControl());       
        
    }
    /// <summary>
    /// Highlights whichever button matches the flag. With on true, the "On" button gets the light
    /// sprite and a white label and the other gets the normal sprite and a black label; with false
    /// the two swap.
    /// </summary>
    private void ButtonOnOff(GameObject[] btns,bool on)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            if (btns[i].name.Contains("On"))
            {
                if (on)
                {
                    btns[i].GetComponent<UISprite>().spriteName = "button_21_light";
                    btns[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
                }
                else
                {
                    btns[i].GetComponent<UISprite>().spriteName = "button_21_normal";
                    btns[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.black;
                }

            }
            else
            {
                if (on)
                {
                    btns[i].GetComponent<UISprite>().spriteName = "button_21_normal";
                    btns[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.black;
                }
                else
                {
                    btns[i].GetComponent<UISprite>().spriteName = "button_21_light";
                    btns[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
                }

            }
        }
    }
    private void Close(bool withAd=false)
    {
        // The state switch back comes first; the ad request, if any, follows it.
        GameManager.Instance.SwitchTo(null, null, EnterExitState.BackUI);

        if (withAd)
        {
            // Each of the six known panel names requests an interstitial; any other name skips the
            // ad.
            switch (current_panel_name)
            {
                case "NoFuelPanel":               
                    AdManager.Instance.CreateAndRequestInterstitial();
                    break;
                case "NoCashPanel":                
                    AdManager.Instance.CreateAndRequestInterstitial();
                    break;
                case "LevelLockedPanel":                
                    AdManager.Instance.CreateAndRequestInterstitial();
                    break;
                case "NoMissilePanel":                
                    AdManager.Instance.CreateAndRequestInterstitial();
                    break;
                case "NoPilotNamePanel":
                    AdManager.Instance.CreateAndRequestInterstitial();
                    break;
                case "ControlPanel":
                    AdManager.Instance.CreateAndRequestInterstitial();
                    break;
            }
        }  
    }
    public void OnSubmit()
    {
    }
    public void OnChange()
    {
    }
}
