/*
 * Handles first plane selection. If a plane is already chosen it goes straight back; otherwise it
 * adds boxes for planes 1 and 4, shows the first dialog line with Next hidden, and listens for
 * unlock and equip events. An unlock refreshes both boxes, types the second dialog line and
 * reveals Next, which leads to level selection. OnDestroy removes both handlers.
 */
using UnityEngine;

public class GameSelectPlane : MonoBehaviour {

    public GameObject planebox_prefab;
    public GameObject planebox_scrollview_grid;

    private GameObject planebox_1;
    private GameObject planebox_4;

    public static int unlock_plane_id;

    public GameObject dialog;
	void Start () {
        
        // Any non-zero selected plane id skips this screen by returning to the previous UI.
        if (UserData.Instance.getSelectedPlaneId() != 0)
        {
            GameManager.Instance.SwitchTo(null, null, EnterExitState.BackUI);
        }
        else
        {
            planebox_1 = NGUITools.AddChild(planebox_scrollview_grid, planebox_prefab);
            planebox_1.GetComponent<PlaneBox>().Init(1, this.gameObject);

            planebox_4 = NGUITools.AddChild(planebox_scrollview_grid, planebox_prefab);
            planebox_4.GetComponent<PlaneBox>().Init(4, this.gameObject);

                   
            dialog.transform.FindChild("DialogContent").GetComponent<UILabel>().text = Localization.Get("GameSelectPlane.Dialog1");           
            // Next stays hidden at zero scale until a plane is unlocked.
            dialog.transform.FindChild("Next").transform.localScale = Vector3.zero;

            AudioController.Play("mission_description");
            // Handlers are registered only on this branch, while OnDestroy unregisters them either
            // way.
            Game.Instance.EventMgr.RegisterHandler("unlock_plane_event", onUnlockPlane);
            Game.Instance.EventMgr.RegisterHandler("equip_plane_event", onEquipPlane);
        }
    }
	  
	void Update () {
	
	}

    public void ButtonMessage()
    {
        if (GameManager.current_state.state != State.SelectPlane) return;
        AudioController.Play("click_button");
        switch (UIButton.current.name)
        {
            case "Hangar":
                // Hangar and Next switch state with CloseUI on both sides and a z 10 below this
                // screen's.
                GameManager.Instance.SwitchTo(new HangarState(EnterExitState.CloseUI), 
                    new HangarStateParam(transform.localPosition.z-10f, this.gameObject), 
                    EnterExitState.CloseUI);                
                break;
            case "Back":
                Close();
                break;
            case "Next":
                GameManager.Instance.SwitchTo(new LevelState(EnterExitState.CloseUI), 
                    new LevelStateParam(transform.localPosition.z - 10f,this.gameObject), 
                    EnterExitState.CloseUI);
    
                break;
            default:
                Debug.Log("SelectPlane:" + UIButton.current.name);
                break;
        }
    }
    private void Close()
    {
        GameManager.Instance.SwitchTo(null, null, EnterExitState.BackUI);

    }

    void OnDestroy()
    {
        Game.Instance.EventMgr.UnRegisterHandler("unlock_plane_event", onUnlockPlane);
        Game.Instance.EventMgr.UnRegisterHandler("equip_plane_event", onEquipPlane);
    }
    private void onUnlockPlane(AirStrike.Event e)
    {
        // planebox_1 and planebox_4 exist only when Start took the selection branch.
        planebox_1.GetComponent<PlaneBox>().Refresh();
        planebox_4.GetComponent<PlaneBox>().Refresh();

        // The running typewriter effect is finished before the text swap and then reset, so the
        // new line types out from the start.
        dialog.transform.FindChild("DialogContent").GetComponent<TypewriterEffect>().Finish();
        dialog.transform.FindChild("DialogContent").GetComponent<UILabel>().text = Localization.Get("GameSelectPlane.Dialog2");
        dialog.transform.FindChild("DialogContent").GetComponent<TypewriterEffect>().ResetToBeginning();
        dialog.transform.FindChild("Next").transform.localScale = Vector3.one;
        AudioController.Play("mission_description");
    }
    private void onEquipPlane(AirStrike.Event e)
    {
        planebox_1.GetComponent<PlaneBox>().Refresh();
        planebox_4.GetComponent<PlaneBox>().Refresh();
    }
   
}
