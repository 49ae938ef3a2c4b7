/*
 * Keeps the menu status bar in step with saved user data: pilot name, score, coins and a fuel
 * gauge. Start subscribes three event handlers and draws the bar once, and OnDestroy removes the
 * handlers. Coin and pilot-name events redraw everything, while a fuel event redraws only the
 * gauge. The fuel, cash and pilot buttons each open a popup panel placed 10 units in front of the
 * bar on z, and each popup returns to the bar's root object.
 */
using UnityEngine;
using AirStrike;

public class StatusBar : MonoBehaviour {


    public GameObject fuel_indicator;
    public GameObject timer_indicator;
    public GameObject pilot_name;
    public GameObject score_num;
    public GameObject cash_num;

	// Use this for initialization
	void Start () {
        Game.Instance.EventMgr.RegisterHandler("change_coin_event", onChangeCoin);
        Game.Instance.EventMgr.RegisterHandler("change_fuel_event", onChangeFuel);
        Game.Instance.EventMgr.RegisterHandler("change_pilotname_event", onChangePilotName);
        // Draws the bar once at start, because the handlers only fire on later changes.
        Refresh();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ButtonMessage()
    {
        AudioController.Play("click_button",false);
        string button_name = UIButton.current.name;
        switch (button_name)
        {
            case "FuelAdd":
                // The popup's z is 10 less than the bar's own z, and the root object is passed as
                // both the popup's parent and the screen to return to.
                PopupStateParam param = new PopupStateParam(transform.localPosition.z - 10, transform.root.gameObject);
                param.panel_name = "NoFuelPanel";
                param.last_gameobject = transform.root.gameObject;
                GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param, EnterExitState.OpenUI);
                break;
            case "CashAdd":
                PopupStateParam param2 = new PopupStateParam(transform.localPosition.z - 10, transform.root.gameObject);
                param2.panel_name = "NoCashPanel";
                param2.last_gameobject = transform.root.gameObject;
                GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param2, EnterExitState.OpenUI);
                break;
            case "PilotInput":
                PopupStateParam param3 = new PopupStateParam(transform.localPosition.z - 10, transform.root.gameObject);
                param3.panel_name = "NoPilotNamePanel";
                param3.last_gameobject = transform.root.gameObject;
                GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param3, EnterExitState.OpenUI);
                break;
        }
    }

    void OnDestroy()
    {
        Game.Instance.EventMgr.UnRegisterHandler("change_coin_event", onChangeCoin);
        Game.Instance.EventMgr.UnRegisterHandler("change_fuel_event", onChangeFuel);
        Game.Instance.EventMgr.UnRegisterHandler("change_pilotname_event", onChangePilotName);
    }

    public void Refresh()
    {
        pilot_name.GetComponent<UILabel>().text = UserData.Instance.getPilotName();
        score_num.GetComponent<UILabel>().text = UserData.Instance.getScore().ToString();
        cash_num.GetComponent<UILabel>().text = UserData.Instance.getUserCoin().ToString();
        RefreshFuel();
    }

    private void RefreshFuel()
    {
        // The fuel ratio feeds the sprite fill directly, so a ratio of 0.5 fills half the gauge.
        fuel_indicator.GetComponent<UISprite>().fillAmount = UserData.Instance.getFuelRatio();
    }

    private void RefreshTimer()
    {
        
    }

    public void onChangeCoin(AirStrike.Event e)
    {
        Refresh();
    }
    public void onChangeFuel(AirStrike.Event e)
    {
        RefreshFuel();
    }
    public void onChangePilotName(AirStrike.Event e)
    {
        Refresh();
    }
}
