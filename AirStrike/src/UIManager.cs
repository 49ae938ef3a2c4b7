/*
 * Acts as the app's root object: it lives across scene loads, loads all config and saved data,
 * starts and updates each game subsystem every frame, and opens the menu. It keeps a table from
 * game state to screen prefab and a stack of open screens. ShowUI builds a screen from the table,
 * sets its camera and panel depth and z, and adds side bars on screens wider than 3:2 before
 * pushing it. CloseUI destroys the top screen, and CloseAndPopUI also removes it from the stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

	public GameObject UIParent;

    /// <summary>
    /// A fixed reference size, set in Init, that is used only to compare aspect ratios.
    /// </summary>
    public static int ScreenWidth;
    public static int ScreenHeight;

    public Hashtable ht_prefabs;
    public Stack<GameObject> stack_go;
    /// <summary>
    /// Static handle to the single instance, set in Awake.
    /// </summary>
    public static UIManager UIManagerScript;

    public GameObject gameMenuPrefab;
    public GameObject gameOptionsPrefab;
    public GameObject gameHangarPrefab;
    public GameObject gameSelectPlanePrefab;
    public GameObject gameUnlockHeroPrefab;
    public GameObject gameClassicPrefab;
    public GameObject gameResultPrefab;
    public GameObject gameModernPrefab;
    public GameObject gameLevelPrefab;
    public GameObject gamePopupPrefab;
    public GameObject gameShopPrefab;
    public GameObject sideBarPrefab;
    public GameObject sideBarPanelPrefab;

	void Awake () {
        UIManagerScript = this;
        Application.targetFrameRate = 60;
        // The manager and its screens survive scene loads, so the stack and prefab table stay
        // valid.
        DontDestroyOnLoad(this.gameObject);
	}

	void Start () {
		// Config and save data are loaded before the subsystems start, and the first screen opens
		// only after both.
		Load ();
        Game.Instance.EventMgr.Start();
        Game.Instance.AudioManager.Start();
        Game.Instance.IAPManager.Start();
        Game.Instance.AdManager.Start();
        Game.Instance.SocialManager.Start();
        Game.Instance.FuelMgr.Start();
        Game.Instance.GameManager.Start();
		Init ();
	}
	
	// Update is called once per frame
	void Update () {
        // Every subsystem is updated once per frame from here, in the same order they were
        // started.
        Game.Instance.EventMgr.Update();
        Game.Instance.AudioManager.Update();
        Game.Instance.IAPManager.Update();
        Game.Instance.AdManager.Update();
        Game.Instance.SocialManager.Update();
        Game.Instance.FuelMgr.Update();
        Game.Instance.GameManager.Update();
	}


	private void Load(){
        ItemConfig.Instance.Load();
		PlaneConfig.Instance.Load ();
        MissileConfig.Instance.Load();
        PlanePriceConfig.Instance.Load();
        LevelConfig.Instance.Load();
        ItemPriceConfig.Instance.Load();
        BulletConfig.Instance.Load();
        NicknameConfig.Instance.Load();
        IAPConfig.Instance.Load();
        // Each data set is created before it is read.
        GameData.Instance.CreateUserData();
        GameData.Instance.ReadUserData();
        GameData.Instance.CreateBattleData();
        GameData.Instance.ReadBattleData();
	}

	private void Init(){
        ScreenWidth = 960;
        ScreenHeight = 640;
        InitPrefabs();
        InitStack();
        Localization.language = GameConfig.Instance.lang;
        Game.Instance.GameManager.SwitchTo(new MenuState(EnterExitState.CloseUI), new MenuStateParam(0,gameObject),EnterExitState.None);
	}
    public void InitPrefabs()
    {
        ht_prefabs = new Hashtable();
        // Hashtable.Add throws on a duplicate key, so each state may be mapped only once.
        ht_prefabs.Add(State.Menu, gameMenuPrefab);
        ht_prefabs.Add(State.Option, gameOptionsPrefab);
        ht_prefabs.Add(State.Hangar, gameHangarPrefab);
        ht_prefabs.Add(State.SelectPlane, gameSelectPlanePrefab);
        ht_prefabs.Add(State.Level, gameLevelPrefab);
        ht_prefabs.Add(State.Classic, gameClassicPrefab);
        ht_prefabs.Add(State.Result, gameResultPrefab);
        ht_prefabs.Add(State.Modern, gameModernPrefab);
        ht_prefabs.Add(State.Popup, gamePopupPrefab);
        ht_prefabs.Add(State.Shop, gameShopPrefab);
    }
    public void InitStack()
    {
        stack_go = new Stack<GameObject>();
    }

    public GameObject ShowUI(State state, float nextZ = -1, float nextCameraDepth = -1)
    {
        // A state with no mapped prefab returns null and pushes nothing.
        if (ht_prefabs != null && ht_prefabs[state] != null)
        {
            GameObject prefab = (GameObject)ht_prefabs[state];
            // The depth is written to the prefab asset itself before cloning, so the clone gets it
            // and the prefab keeps it for later calls. The default of -1 sets a camera depth of
            // -1.
            GameManager.current_state.depth = nextCameraDepth;
            prefab.transform.Find("Camera").GetComponent<Camera>().depth = GameManager.current_state.depth;
            UIPanel[] panels = prefab.transform.Find("Camera").GetComponentsInChildren<UIPanel>();
            for (int i = 0; i < panels.Length; i++)
            {
                // Panel depths take the camera depth cast to int, so a depth of 2.7 gives panels
                // depth 2.
                panels[i].depth = (int)GameManager.current_state.depth;
            }
            GameObject go = NGUITools.AddChild(UIParent, prefab);
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, nextZ);
            // Side bars are added only when the screen is wider than 960:640 (1.5). A 1920x1080
            // screen (1.78) gets them, and a 1024x768 screen (1.33) does not.
            if ((float)Screen.width / Screen.height > (float)ScreenWidth / ScreenHeight)
            {
                GameObject side_go = NGUITools.AddChild(go.transform.FindChild("Camera").gameObject, sideBarPanelPrefab);
                string side_spritename;
                switch (state)
                {
                    case State.Result:
                        side_spritename = "sidebar_red";
                        break;
                    default:
                        side_spritename = "sidebar_white";
                        break;
                }
                side_go.transform.Find("SideBarLeft").GetComponent<UISprite>().spriteName = side_spritename;
                side_go.transform.Find("SideBarRight").GetComponent<UISprite>().spriteName = side_spritename;
            }
            // Every screen built here is pushed, so the stack order matches the opening order.
            stack_go.Push(go);
            return go;
        }
        return null;
    }

    public void CloseAndPopUI()
    {
        CloseUI(true);
    }

    public void CloseUI(bool isPop = false)
    {
        // An empty stack does nothing.
        if (stack_go.Count > 0)
        {
            GameObject go;
            if (isPop)
            {
                 go= stack_go.Pop();
            }
            else
            {
                 // Without popping, the destroyed screen's reference stays on top of the stack.
                 go= stack_go.Peek();
            }
            NGUITools.Destroy(go);
        }
    }

}
