/*
 * Shows the end-of-battle screen. Start plays a sound, takes the ResultStateParam from the game
 * manager, and fills the title, the side survivor counts and the result bars from the current
 * skirmish. Filling the bars also grants achievements, pays out the results, moves the battle into
 * history and saves battle data, so Refresh should run once per finished battle. Buttons either
 * restart the war scene for one fuel or return to the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using AirStrike;
using System;

public class GameResult : MonoBehaviour
{
    public GameObject blue_red;
    public GameObject result_title;
    public GameObject result_record_bar_prefab;
    public GameObject result_record_grid;   
    public GameObject scrollview;

    /// <summary>
    /// Set in Start before Refresh, which reads it for the title and the record.
    /// </summary>
    private ResultStateParam rsp;
    void Start()
    {      
        AudioController.Play("mission_result");
        rsp = GameManager.current_stateparam as ResultStateParam;
        Refresh();
    }   
    void Update()
    {

    }
    public void ButtonMessage()
    {
        if (GameManager.current_state.state != State.Result) return;
        AudioController.Play("click_button");
        switch (UIButton.current.name)
        {
            case "Restart":
                // Restart costs one fuel; a negative result opens the NoFuelPanel popup over this
                // screen instead of loading.
                int result = UserData.Instance.SubtractFuel(1);
                if (result<0)
                {
                    PopupStateParam next_param = new PopupStateParam(transform.localPosition.z - 10f, this.gameObject);
                    next_param.panel_name = "NoFuelPanel";
                    next_param.last_gameobject = this.gameObject;
                    GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), next_param, EnterExitState.OpenUI);
                    
                }
                else
                {
                    // Application.LoadLevel takes effect at the end of the frame, so the save on
                    // the next line still runs.
                    Application.LoadLevel("War");               
                    GameData.Instance.WriteUserData();
                }
                break;
            case "Menu":
                Destroy(UIManager.UIManagerScript.gameObject);
                Application.LoadLevel("Menu");
                break;
        }
    }
    private void Refresh()
    {
        RefreshTitle();
        RefreshBlueRed();
        RefreshRecord();
    }
    private void RefreshTitle()
    {
        // A state that is neither Win nor Lose leaves both titles as they were.
        if (rsp.state == ResultInnerState.Win)
        {
            result_title.transform.FindChild("Win").gameObject.SetActive(true);
            result_title.transform.FindChild("Lose").gameObject.SetActive(false);
        }
        if (rsp.state == ResultInnerState.Lose)
        {
            result_title.transform.FindChild("Lose").gameObject.SetActive(true);
            result_title.transform.FindChild("Win").gameObject.SetActive(false);
        }
    }

    //Fill The Result General LABELS 
    private void RefreshBlueRed()
    {
        BattleInfo battle_info = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish);

        PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(battle_info.plane_id);

        // The Blue label shows the US side. For a US plane, friends go on Blue; for a RU plane,
        // friends go on Red. Any other country changes neither label.
        if (plane_info.country.Equals("US"))
        {
            blue_red.transform.FindChild("Blue").GetComponent<UILabel>().text = battle_info.friend_survival.ToString();
            blue_red.transform.FindChild("Red").GetComponent<UILabel>().text = battle_info.enemy_survival.ToString();
        }
        if (plane_info.country.Equals("RU"))
        {
            blue_red.transform.FindChild("Red").GetComponent<UILabel>().text = battle_info.friend_survival.ToString();
            blue_red.transform.FindChild("Blue").GetComponent<UILabel>().text = battle_info.enemy_survival.ToString();
        }
    }

    
    //Fill The Result Bars
    private void RefreshRecord()
    {
        BattleInfo battle_info = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish);

        PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(battle_info.plane_id);

        //check achievement of plane user
        bool hasPlaneUserEverDead=false;
        // Achievement 2 is granted only when no record's death_name matches a plane user by name.
        for (int i = 0; i < battle_info.battle_record_list.Count; i++)
        {
            if (GameConfig.Instance.isPlaneUserByName(battle_info.battle_record_list[i].death_name))
            {
                hasPlaneUserEverDead = true;            
            }
        }
        if (!hasPlaneUserEverDead)
        {
            if (!UserData.Instance.isUserAchievementUnlocked(2))
            {
                UserData.Instance.unlockUserAchievement(2);
                SocialManager.Instance.UnlockAchievement(2);
                GameData.Instance.WriteUserData();
                Debug.Log("Achievement:2 unlocked");
            }
            Debug.Log("hasPlaneUserEverDead : false ");
        }
        
        //check achievement of mission accomplete
        string nickname_country = string.Empty;
        // On a win the summary uses the plane's own country and achievement 3 is granted once.
        // Otherwise it uses the opposite side, so US gives RU. Any other country leaves the key
        // empty.
        if (rsp.state == ResultInnerState.Win)
        {
            nickname_country = plane_info.country;
            if (!UserData.Instance.isUserAchievementUnlocked(3))
            {
                UserData.Instance.unlockUserAchievement(3);
                SocialManager.Instance.UnlockAchievement(3);
                GameData.Instance.WriteUserData();
                Debug.Log("Mission Accomplete , Achievement:3 unlocked");
            }
        }
        else
        {
            if (plane_info.country.Equals("US")) nickname_country = "RU";
            if (plane_info.country.Equals("RU")) nickname_country = "US";            
        }
        
        List<BattleResultInfo> res_list = BattleData.Instance.getSummaryResult(nickname_country);

        for (int i = 0; i < res_list.Count; i++)
        {
            // One bar per summary entry, each given the scroll view, the plane id and its index in
            // the list.
            GameObject go_result_bar = NGUITools.AddChild(result_record_grid, result_record_bar_prefab);
            go_result_bar.GetComponent<ResultRecordBar>().Init(scrollview,battle_info.plane_id, i, res_list[i]);
        }
        // Payout runs over the same list the bars show.
        bool result = BattleData.Instance.payoutResult(res_list);
        if (!result) Debug.Log("Payout failed,nickname_id 0 not found");
        // The battle ends here: it goes into the history, and the battle data is saved.
        BattleData.Instance.pushCurrentToHistory();
        GameData.Instance.WriteBattleData();
        
    }
   
}
