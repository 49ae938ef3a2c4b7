/*
 * Shows one weapon slot on the in-flight HUD: a slot label, the weapon name with its loaded count,
 * the player's stock, a selection box and a reload percentage. Init copies the given Equipment
 * into a private instance, caps the missile count at the player's stock and fills the labels, and
 * both Refresh overloads later redraw from that copy. Start subscribes three event handlers and
 * OnDestroy removes them. The ammo and reload handlers act only when the event names this slot's
 * weapon and this bar's plane is the selected plane. Tapping a slot button sends a
 * weapon-selection event built from the button's name.
 */
using UnityEngine;
using AirStrike;

public class HudWeaponBar : MonoBehaviour {

    public GameObject num;
    public GameObject selected_box;
    public GameObject total;
    public GameObject missile;
    public GameObject progress;

    private int plane_id;
    private bool isSelected;
    /// <summary>
    /// Private copy built in Init, so ammo changes made here do not touch the Equipment object the
    /// caller passed in.
    /// </summary>
    private Equipment em;
    /// <summary>
    /// A character count; the selection box width is the label font size times two thirds times
    /// this value.
    /// </summary>
    private int max_missile_name_and_num_length;

	// Use this for initialization
	void Start () {
        // Each registration here has a matching removal in OnDestroy, so a destroyed bar stops
        // getting these events.
        Game.Instance.EventMgr.RegisterHandler("change_ammo_event", onChangeAmmo);
        Game.Instance.EventMgr.RegisterHandler("reload_missile_event", onReloadMissile);
        Game.Instance.EventMgr.RegisterHandler("reloading_missile_event", onReloadingMissile);
	}
	
	// Update is called once per frame

	void Update () {
     
	}

    void OnDestroy()
    {
        Debug.Log("HudWeaponBar Destroy");
        Game.Instance.EventMgr.UnRegisterHandler("change_ammo_event", onChangeAmmo);
        Game.Instance.EventMgr.UnRegisterHandler("reload_missile_event", onReloadMissile);
        Game.Instance.EventMgr.UnRegisterHandler("reloading_missile_event", onReloadingMissile);
    }
    public void Init(int index, int plane_id, Equipment em, bool isSelected, int max_missile_name_and_num_length)
    {
        this.plane_id = plane_id;
        // Field-by-field copy; later subtractions and reloads change only this bar's count.
        this.em = new Equipment();
        this.em.id = em.id;
        this.em.type = em.type;
        this.em.num = em.num;
        this.em.name = em.name;
        this.isSelected = isSelected;
        this.max_missile_name_and_num_length = max_missile_name_and_num_length;
        // The reload percentage stays hidden until a reloading event with a non-negative progress
        // shows it.
        progress.SetActive(false);
        switch (em.type)
        {
            case "Missile":
                int missile_id = em.id;
                int usernum = UserData.Instance.getUserMissileNum(missile_id);
                int planenum = em.num;
                MissileInfo info = MissileConfig.Instance.GetMissileInfo(missile_id);
                // The index is zero-based and D2 pads it, so index 0 shows slot "01" and index 9
                // shows "10".
                num.GetComponent<UILabel>().text = Localization.Get("GameHud.Missile") + " " + (index + 1).ToString("D2") + ":";
                // The loaded count is the smaller of the plane's loadout and the player's stock: a
                // loadout of 4 with a stock of 2 shows X2, and with a stock of 6 shows X4. When
                // they are equal, the stock is used, which is the same number.
                if (usernum > planenum)
                {
                    this.em.num = em.num;
                }
                else
                {
                    this.em.num = usernum;
                }
                missile.GetComponent<UILabel>().text = info.name + " X" + this.em.num;
                total.GetComponent<UILabel>().text = "[" + usernum + "]";
                break;
            case "Bullet":
                // Only a negative count fills the labels, and it is shown as an endless supply; a
                // bullet with a count of zero or more leaves the labels as they are in the prefab.
                if (em.num < 0)
                {
                    int bullet_id = em.id;
                    BulletInfo btinfo = BulletConfig.Instance.GetBulletInfo(bullet_id);
                    num.GetComponent<UILabel>().text = Localization.Get("GameHud.Bullet") + " " + (index + 1).ToString("D2") + ":";
                    missile.GetComponent<UILabel>().text = btinfo.name;
                    total.GetComponent<UILabel>().text = "[∞]";
                }
                break;
            default:
                break;
        }

        if (isSelected)
        {
            selected_box.GetComponent<UISprite>().alpha = 1f;
            // Integer arithmetic runs left to right: font size 24 gives 48 / 3 = 16, times 20 is
            // 320; font size 20 gives 40 / 3 = 13 after truncation, times 20 is 260.
            selected_box.GetComponent<UISprite>().width = missile.GetComponent<UILabel>().fontSize * 2 / 3 * max_missile_name_and_num_length;
        }
        else
        {
            selected_box.GetComponent<UISprite>().alpha = 0f;
        }
    }

    public void ButtonMessage()
    {
        string button_name = UIButton.current.name;
        switch (button_name)
        {
           
            default:
                // Button names take the form Type_Index, for example "Missile_2", which sends type
                // "Missile" and index 2. int.Parse throws if the second segment is not a number.
                if (button_name.Contains("Bullet_") || button_name.Contains("Missile_"))
                {
                    string[] infos_set = button_name.Split('_');
                    string type = infos_set[0];
                    int index = int.Parse(infos_set[1]);
                    Game.Instance.EventMgr.SendEvent(new OnSelectWeaponEvent(type, index));
                }
                break;
        }
    }

    public void onChangeAmmo(AirStrike.Event e)
    {
        OnChangeAmmoEvent _event = (OnChangeAmmoEvent)e;
        // Only subtractions count, and only for the plane now selected, so bars built for other
        // planes ignore the event.
        if (em.name.Equals(_event.weapon_name) && plane_id == UserData.Instance.getSelectedPlaneId() && _event.op_state == OPState.SUBTRACT)
        {
            // A subtraction larger than the loaded count leaves the count unchanged rather than
            // making it negative, but the bar still redraws.
            if (em.num >= _event.changed)
            {
                em.num -= _event.changed;
            }
            Refresh();
        }
    }

    public void Refresh()
    {
        Refresh(em.id, em.type, isSelected);
    }

    /// <summary>
    /// Stores the weapon id, type and selection into the private copy and then redraws. The count
    /// itself is not changed here; it comes from the copy.
    /// </summary>
    public void Refresh(int weapon_id, string weapon_type, bool isSelected)
    {
        em.id = weapon_id;
        em.type = weapon_type;
        this.isSelected = isSelected;
        switch (weapon_type)
        {
            case "Missile":
                int missile_id = weapon_id;
                int usernum = UserData.Instance.getUserMissileNum(missile_id);
                MissileInfo info = MissileConfig.Instance.GetMissileInfo(missile_id);
                // The label objects are checked before use, so a bar whose children are already
                // gone skips the text update.
                if (missile != null && total != null && progress != null)
                {
                    missile.GetComponent<UILabel>().text = info.name + " X" + em.num;
                    total.GetComponent<UILabel>().text = "[" + usernum + "]";
                    progress.SetActive(false);
                }
                break;
            // Bullet labels are set only once, in Init, so nothing is redrawn for them here.
            case "Bullet":
                break;
            default:
                break;
        }
        if (selected_box != null)
        {
            if (isSelected)
            {
                selected_box.GetComponent<UISprite>().alpha = 1f;
                // Uses the same width formula as Init, so the selection box keeps its size when
                // the selection moves.
                selected_box.GetComponent<UISprite>().width = missile.GetComponent<UILabel>().fontSize * 2 / 3 * max_missile_name_and_num_length;
            }
            else
            {
                selected_box.GetComponent<UISprite>().alpha = 0f;
            }
        }
    }

    private void onReloadMissile(AirStrike.Event e)
    {
        OnReloadMissileEvent _event = (OnReloadMissileEvent)e;
        // Only the ACTIVATE state of a reload event refills this slot.
        if (_event.op_state == OPState.ACTIVATE && em.name.Equals(_event.weapon_name) && plane_id == UserData.Instance.getSelectedPlaneId())
        {
            int total_num = UserData.Instance.getUserMissileNum(em.id);
            Equipment plane_equipment = PlaneConfig.Instance.getEquipmentByIdAndType(UserData.Instance.getSelectedPlaneId(), em.id,em.type);
            // Refills to the smaller of the stock and the plane's configured loadout: with a stock
            // of 3 and a loadout of 4 the slot shows X3.
            em.num = total_num < plane_equipment.num ? total_num : plane_equipment.num;
            Refresh();
        }
    }

    private void onReloadingMissile(AirStrike.Event e)
    {
        OnReloadingMissileEvent _event = (OnReloadingMissileEvent)e;
        if (em.name.Equals(_event.weapon_name) && progress != null && plane_id == UserData.Instance.getSelectedPlaneId())
        {
            // A negative progress ends the reload, hides the label and resets its text to 100%.
            if (_event.progress < 0 )
            {
                progress.GetComponent<UILabel>().text = "100%";
                progress.SetActive(false);
            }
            else
            {
                // Shows the time remaining rather than the time elapsed: a progress of 0.3 rounds
                // to 30 and shows "70%", and a progress of 0.97 shows "03%" because of D2 padding.
                progress.GetComponent<UILabel>().text = (100 - Mathf.RoundToInt(_event.progress * 100)).ToString("D2") + "%";
                progress.SetActive(true);
            }
        }
    }
}
