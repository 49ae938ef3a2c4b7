/*
 * Shows one plane card in the hangar's plane-selection screen: name, preview sprite, performance
 * bars, missile loadout and the unlock, buy and equip buttons. Init stores the plane id and its
 * config, attaches ButtonMessage to the unlock and equip buttons, and then calls Refresh, which
 * redraws all four sections in turn. The unlock, buy and equip actions change saved user data or
 * start a purchase, and equip redraws the card afterwards. Which buttons show depends on whether
 * the player's copy of the plane is locked and on its equipped status.
 */
using UnityEngine;
using AirStrike;

public class PlaneBox : MonoBehaviour {

    public GameObject performance_bar;
    public GameObject weapon_box;
    public GameObject name_bar;
    public GameObject unlock_btn;
    public GameObject equip_btn;
    public GameObject buy_btn;
    public GameObject plane;
    private PlaneInfo current_plane_info;
    private int current_plane_id;
    public GameObject hangar_equipment_label;
    public GameObject lockui;

    /// <summary>
    /// Kept so a popup opened from this card can name the screen to return to.
    /// </summary>
    private GameObject parent_go;

	// Use this for initialization
	void Start () {
  
	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnDestroy(){
        
    }
    public void ButtonMessage()
    {
        // Taps are ignored unless the game is in the plane-selection state, so a card left under a
        // popup or another screen does nothing.
        if (GameManager.current_state.state != State.SelectPlane)
            return;
        AudioController.Play("click_button",false);
        string button_name = UIButton.current.name;
        switch (button_name)
        {
            case "Unlock":
                Price p = PlanePriceConfig.Instance.getPriceByPlaneAndUnit(current_plane_id, "Coin");
                // A result of zero or more is taken as a successful payment; a negative result
                // opens the no-cash popup and changes no plane data.
                int retval = UserData.Instance.SubtractCoin((int)p.price);
                if (retval >= 0)
                {
                    UserData.Instance.addUserPlane(current_plane_id);
                    UserData.Instance.unlockPlane(current_plane_id);
                    GameData.Instance.WriteUserData();
                }
                else
                {
                    PopupStateParam param = new PopupStateParam(transform.localPosition.z - 10, parent_go);
                    param.panel_name = "NoCashPanel";
                    param.last_gameobject = parent_go;
                    GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param, EnterExitState.OpenUI);
                }
                break;
            case "Buy":
                PlanePrice pp = PlanePriceConfig.Instance.getPlanePrice(current_plane_id);
                // Hands the price's store item id to the purchase manager together with this
                // card's root object.
                IAPManager.Instance.Purchase(pp.itemprice_id, transform.root.gameObject);
                Debug.Log("itemprice_id:" + pp.itemprice_id);
                break;
            case "Equip":
                // Only positive plane ids are equipped, and the card redraws at once so the equip
                // button shows its new state.
                if (current_plane_id > 0)
                {
                    UserData.Instance.equipUserPlane(current_plane_id);
                    GameData.Instance.WriteUserData();
                    Refresh();
                }
                break;
        }
    }

    public void Init(int plane_id, GameObject go_parent)
    {
        parent_go = go_parent;
        current_plane_id = plane_id;
        current_plane_info = PlaneConfig.Instance.GetPlaneInfo(plane_id);
        // Naming the card after the plane id lets a card be found by name, for example
        // "PlaneBox3".
        this.name = "PlaneBox" + plane_id;
        // The buttons get the handler once, here, so one tap runs it once however often the card
        // is refreshed.
        EventDelegate.Add(unlock_btn.GetComponent<UIButton>().onClick, ButtonMessage);
        EventDelegate.Add(equip_btn.GetComponent<UIButton>().onClick, ButtonMessage);
        Refresh();
    }

    public void Refresh()
    {
        RefreshNameBar();
        RefreshPlane();
        RefreshWeaponBox();
        RefreshPerformance();
    }

    private void RefreshNameBar()
    {
        name_bar.transform.FindChild("FullName").GetComponent<UILabel>().text = current_plane_info.fullname;
        name_bar.transform.FindChild("Name").GetComponent<UILabel>().text = current_plane_info.name;
    }


    private void RefreshWeaponBox()
    {
        // Removes the missile labels made by the previous refresh before building new ones, so
        // redrawing does not stack duplicate rows.
        UILabel[] labels = weapon_box.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            NGUITools.Destroy(labels[i].gameObject);
        }
        int missile_count = 0;
        for (int i = 0; i < current_plane_info.equipment_list.Count; i++)
        {
            if (current_plane_info.equipment_list[i].type.Equals("Missile"))
            {
                MissileInfo mi = PlaneConfig.Instance.getMissileInfoByEquipment(current_plane_info.equipment_list[i]);
                GameObject go = NGUITools.AddChild(weapon_box, hangar_equipment_label);
                string missile_state;
                // A locked plane shows its configured loadout count, a disabled frame and a hidden
                // equip button; an unlocked plane shows the player's stock of that missile
                // instead.
                if (UserData.Instance.isUserPlaneLocked(current_plane_id))
                {
                    weapon_box.GetComponent<UISprite>().spriteName = "daodankuang_disable";
                    missile_state = current_plane_info.equipment_list[i].type.ToUpper() + ":" + mi.name + " x" + current_plane_info.equipment_list[i].num;
                    equip_btn.transform.localScale = Vector3.zero;
                }
                else
                {
                    weapon_box.GetComponent<UISprite>().spriteName = "daodankuang_normal";
                    missile_state = current_plane_info.equipment_list[i].type.ToUpper() + ":" + mi.name + " x" + UserData.Instance.getUserMissileNum(current_plane_info.equipment_list[i].id);
                    equip_btn.transform.localScale = Vector3.one;
                    UserPlaneInfo upi = UserData.Instance.getUserPlane(current_plane_id);
                    if (upi != null)
                    {
                        // The equip button is greyed and disabled for the equipped plane and
                        // yellow and active for an unequipped one. Any other status leaves the
                        // button as it was.
                        if (upi.status == UserPlaneStatus.Equipped)
                        {
                            equip_btn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("GameHangar.Equipped");
                            equip_btn.transform.FindChild("Label").GetComponent<UILabel>().color = Color.grey;
                            equip_btn.GetComponent<UIButton>().enabled=false;
                            equip_btn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                        }
                        if (upi.status == UserPlaneStatus.UnEquipped)
                        {
                            equip_btn.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get("GameHangar.Equip");
                            equip_btn.GetComponent<UIButton>().enabled = true;
                            equip_btn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal,true);
                            equip_btn.transform.FindChild("Label").GetComponent<UILabel>().color = Color.yellow;
                        }
                    }
                }
                int length = missile_state.Length;
                // Labels shorter than 20 characters get as many spaces appended as they already
                // have, so a 12-character label becomes 24 characters; labels of 20 or more are
                // left alone.
                if (length < 20 )
                {
                    for (int j = 0; j < length; j++)
                    {
                        missile_state += " ";
                    }
                }
                go.GetComponent<UILabel>().text = missile_state;
                // Rows are placed 24 units apart going down: the first at y -24 and the second at
                // -48.
                go.transform.localPosition = new Vector3(-90, -24 * (1 + missile_count), 0);
                // The row is named Type_Id, for example "Missile_5".
                go.name = current_plane_info.equipment_list[i].type + "_" + current_plane_info.equipment_list[i].id;
                missile_count += 1;
            }
        }
        // The frame grows with the rows: two missiles give 2 * 24 + 16 = 64, and a plane with none
        // keeps a 16-unit frame.
        weapon_box.GetComponent<UISprite>().height = missile_count * 24 + 16;
    }

    private void RefreshPlane()
    {
        plane.GetComponent<UISprite>().spriteName = "plane_" + current_plane_id + "_light";
         // A missing coin or money price only logs a message, and the button keeps its previous
         // label.
         Price p = PlanePriceConfig.Instance.getPriceByPlaneAndUnit(current_plane_id, "Coin");
         if (p != null)
         {
             unlock_btn.transform.FindChild("Label").GetComponent<UILabel>().text = p.price.ToString();
         }
         else
         {
             Debug.Log("price is null");
         }
         Price p2 = PlanePriceConfig.Instance.getPriceByPlaneAndUnit(current_plane_id, "Money");
         if (p2 != null)
         {
             buy_btn.transform.FindChild("Label").GetComponent<UILabel>().text = "$" + p2.price + " BUY";
         }
         else
         {
             Debug.Log("price_buy is null");
         }

         // When the plane is locked, the unlock button always shows. The lock overlay and buy
         // button show only when the selected plane id is not 0. When the plane is unlocked, all
         // three are hidden.
         if (UserData.Instance.isUserPlaneLocked(current_plane_id) )
         {
             if (UserData.Instance.getSelectedPlaneId() !=0)
             {
                 lockui.transform.localScale = Vector3.one;
                 buy_btn.transform.localScale = Vector3.one;

             }
             else
             {
                 lockui.transform.localScale = Vector3.zero;
                 buy_btn.transform.localScale = Vector3.zero;
             }
             unlock_btn.transform.localScale = Vector3.one;
         }
         else
         {
             lockui.transform.localScale = Vector3.zero;
             unlock_btn.transform.localScale = Vector3.zero;
             buy_btn.transform.localScale = Vector3.zero;
         }
    }

    private void RefreshPerformance()
    {
        // Config stats are read as percentages: a speed of 75 fills its bar to 0.75.
        performance_bar.transform.FindChild("SpeedFG").GetComponent<UISprite>().fillAmount = current_plane_info.speed / 100f;
        performance_bar.transform.FindChild("MobilityFG").GetComponent<UISprite>().fillAmount = current_plane_info.mobility / 100f;
        performance_bar.transform.FindChild("AttackFG").GetComponent<UISprite>().fillAmount = current_plane_info.attack / 100f;
        performance_bar.transform.FindChild("DefenseFG").GetComponent<UISprite>().fillAmount = current_plane_info.defense / 100f;
    }
}
