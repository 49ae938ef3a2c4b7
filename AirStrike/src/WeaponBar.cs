using UnityEngine;
using AirStrike;

/// <summary>
/// One missile row of the no-missile popup and of the HUD's pause and crash panels: the missile's
/// name, the player's stock and its prices, with buttons to buy it for coins or on the market.
/// </summary>
public class WeaponBar : MonoBehaviour {

    public GameObject missile;
    public GameObject total;
    public GameObject cash_btn;
    public GameObject money_btn;

    private int weapon_id;
    private string weapon_type;
    private GameObject parent_go;

    public void ButtonMessage()
    {
        AudioController.Play("click_button", false);
        switch (UIButton.current.name)
        {
            case "CashBuy":
                Price p = MissileConfig.Instance.GetMissilePriceByUnit(weapon_id, "Coin");
                // A negative return means there was not enough coin; the no-cash popup opens over
                // the screen that holds this row.
                int retval = UserData.Instance.SubtractCoin((int)p.price);
                if (retval >= 0)
                {
                    UserData.Instance.addUserMissile(weapon_id, p.num);
                    GameData.Instance.WriteUserData();
                    Refresh();
                }
                else
                {
                    PopupStateParam param = new PopupStateParam(transform.localPosition.z - 10, parent_go);
                    param.panel_name = "NoCashPanel";
                    param.last_gameobject = parent_go;
                    GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param, EnterExitState.OpenUI);
                }
                break;
            case "MoneyBuy":
                MissileInfo mi = MissileConfig.Instance.GetMissileInfo(weapon_id);
                IAPManager.Instance.Purchase(mi.itemprice_id, parent_go);
                Debug.Log("itemprice_id:" + mi.itemprice_id);
                break;
        }
    }

    /// <summary>
    /// A locked plane still lists its missiles, but only an unlocked plane shows the buy buttons.
    /// </summary>
    public void Init(GameObject parent_go, int weapon_id, string weapon_type, bool is_plane_unlocked)
    {
        this.parent_go = parent_go;
        this.weapon_id = weapon_id;
        this.weapon_type = weapon_type;
        cash_btn.transform.localScale = is_plane_unlocked ? Vector3.one : Vector3.zero;
        money_btn.transform.localScale = is_plane_unlocked ? Vector3.one : Vector3.zero;
        Refresh();
    }

    public void Refresh()
    {
        MissileInfo mi = PlaneConfig.Instance.getMissileInfoByIdType(weapon_id, weapon_type);
        missile.GetComponent<UILabel>().text = mi.name;
        total.GetComponent<UILabel>().text = "[" + UserData.Instance.getUserMissileNum(weapon_id) + "]";
        Price coin_price = MissileConfig.Instance.GetMissilePriceByUnit(weapon_id, "Coin");
        cash_btn.transform.FindChild("Cash").GetComponent<UILabel>().text = coin_price.price.ToString();
        Price money_price = MissileConfig.Instance.GetMissilePriceByUnit(weapon_id, "Money");
        money_btn.transform.FindChild("Money").GetComponent<UILabel>().text = "$" + money_price.price;
    }
}
