using System;
using System.IO;
using AirStrike;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The game keeps its state in static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts clean: a reset engine, a new data folder, a new UserData and BattleData,
/// empty state stacks and the configs loaded. The helpers below play Unity's part: they build
/// the prefabs and scene objects that the game looks up by name, and tap buttons.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data_path;

    protected GameTest()
    {
        Host.Reset();
        data_path = Directory.CreateTempSubdirectory("airstrike-test").FullName;
        Application.persistentDataPath = data_path;
        UserData.Instance = (UserData)Activator.CreateInstance(typeof(UserData), true);
        BattleData.Instance = (BattleData)Activator.CreateInstance(typeof(BattleData), true);
        GameManager.stack_state.Clear();
        GameManager.stack_stateparam.Clear();
        GameManager.current_state = null;
        GameManager.current_stateparam = null;
        FuelMgr.isAutoGenerateFuel = false;
        SoomlaStore.MarketPays = false;
        PlayGamesPlatform.Calls.Clear();
        ItemConfig.Instance.Load();
        PlaneConfig.Instance.Load();
        MissileConfig.Instance.Load();
        PlanePriceConfig.Instance.Load();
        LevelConfig.Instance.Load();
        ItemPriceConfig.Instance.Load();
        BulletConfig.Instance.Load();
        NicknameConfig.Instance.Load();
        IAPConfig.Instance.Load();
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(data_path, true);
    }

    /// <summary>
    /// The Menu scene: the UI root with its camera and UIManager, the menu and popup prefabs and
    /// any others the test sets; runs the frames in which UIManager and the menu screen start.
    /// </summary>
    protected static UIManager StartGame(Action<UIManager> prefabs = null)
    {
        GameObject root = new GameObject("UI Root");
        Child(root, "Camera").AddComponent<Camera>();
        UIManager ui = root.AddComponent<UIManager>();
        ui.UIParent = root.transform.Find("Camera").gameObject;
        ui.gameMenuPrefab = MenuPrefab();
        ui.gamePopupPrefab = PopupPrefab();
        if (prefabs != null)
        {
            prefabs(ui);
        }
        Host.Frame();
        Host.Frame();
        return ui;
    }

    /// <summary>A screen prefab: a root asset with a child "Camera"; with a panel there or not.</summary>
    protected static GameObject ScreenPrefab(string name, bool panel = true)
    {
        GameObject root = Host.Prefab(new GameObject(name));
        GameObject camera = Child(root, "Camera");
        camera.AddComponent<Camera>();
        if (panel)
        {
            camera.AddComponent<UIPanel>();
        }
        return root;
    }

    /// <summary>The menu screen: its status bar, with labels, the fuel gauge and the add buttons.</summary>
    protected static GameObject MenuPrefab()
    {
        GameObject menu = ScreenPrefab("GameMenu");
        GameObject bar_go = Child(menu.transform.Find("Camera").gameObject, "StatusBar");
        StatusBar bar = bar_go.AddComponent<StatusBar>();
        bar.pilot_name = Label(bar_go, "PilotName");
        bar.score_num = Label(bar_go, "ScoreNum");
        bar.cash_num = Label(bar_go, "CashNum");
        bar.fuel_indicator = Sprite(bar_go, "FuelIndicator");
        bar.timer_indicator = Label(bar_go, "TimerIndicator");
        Button(bar_go, "FuelAdd", bar.ButtonMessage);
        Button(bar_go, "CashAdd", bar.ButtonMessage);
        Button(bar_go, "PilotInput", bar.ButtonMessage);
        return menu;
    }

    /// <summary>
    /// The popup screen: the backdrop "Panel" with Close, and one panel for each popup, each with
    /// the buttons and labels GamePopup reads.
    /// </summary>
    protected static GameObject PopupPrefab()
    {
        GameObject popup_go = ScreenPrefab("GamePopup", false);
        GamePopup popup = popup_go.AddComponent<GamePopup>();
        GameObject camera = popup_go.transform.Find("Camera").gameObject;
        EventDelegate.Callback tap = popup.ButtonMessage;

        GameObject backdrop = Panel(camera, "Panel");
        Button(backdrop, "Close", tap);

        GameObject fuel = Panel(camera, "NoFuelPanel");
        popup.getfreefuel_btn = Button(fuel, "GetFreeFuel", tap);
        popup.cashfuel_btn = Button(fuel, "CashFuel", tap, "Cash");
        popup.moneyfuel_btn = Button(fuel, "MoneyFuel", tap, "Money");
        popup.wait_btn = Button(fuel, "Wait", tap, "Timer");

        GameObject cash = Panel(camera, "NoCashPanel");
        popup.moneycash_btns = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            popup.moneycash_btns[i] = Button(cash, "MoneyCash" + (i + 1), tap, "Money", "Amount");
        }

        GameObject level = Panel(camera, "LevelLockedPanel");
        popup.level_sprite = Sprite(level, "LevelSprite");
        popup.cashunlock_btn = Button(level, "CashUnlock", tap, "Cash");
        popup.moneyunlock_btn = Button(level, "MoneyUnlock", tap, "Money");
        popup.need_score = Label(level, "NeedScore");

        GameObject missile = Panel(camera, "NoMissilePanel");
        popup.weapon_grid = Child(Child(missile, "WeaponScroll"), "Grid");
        popup.weapon_grid.AddComponent<UIGrid>();
        popup.weapon_bar_prefab = WeaponBarPrefab();
        Button(missile, "Continue", tap);

        GameObject pilot = Panel(camera, "NoPilotNamePanel");
        popup.input_bar = Child(pilot, "Input");
        popup.input_bar.AddComponent<UIInput>();
        Label(popup.input_bar, "Label");
        Button(pilot, "Save", tap);

        GameObject control = Panel(camera, "ControlPanel");
        popup.joystick_btns = new[] { Button(control, "JoystickOn", tap, "Label"), Button(control, "JoystickOff", tap, "Label") };
        popup.vertical_inverse_btns = new[] { Button(control, "VerticalInverseOn", tap, "Label"), Button(control, "VerticalInverseOff", tap, "Label") };
        popup.simple_control_btns = new[] { Button(control, "SimpleControlOn", tap, "Label"), Button(control, "SimpleControlOff", tap, "Label") };
        Button(control, "Default", tap);
        return popup_go;
    }

    /// <summary>The missile row of the no-missile popup and the HUD's panels.</summary>
    protected static GameObject WeaponBarPrefab()
    {
        GameObject bar_go = Host.Prefab(new GameObject("WeaponBar"));
        WeaponBar bar = bar_go.AddComponent<WeaponBar>();
        bar.missile = Label(bar_go, "Missile");
        bar.total = Label(bar_go, "Total");
        bar.cash_btn = Button(bar_go, "CashBuy", bar.ButtonMessage, "Cash");
        bar.money_btn = Button(bar_go, "MoneyBuy", bar.ButtonMessage, "Money");
        return bar_go;
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    protected static GameObject Label(GameObject parent, string name)
    {
        GameObject label = Child(parent, name);
        label.AddComponent<UILabel>();
        return label;
    }

    protected static GameObject Sprite(GameObject parent, string name)
    {
        GameObject sprite = Child(parent, name);
        sprite.AddComponent<UISprite>();
        return sprite;
    }

    protected static GameObject Panel(GameObject parent, string name)
    {
        GameObject panel = Child(parent, name);
        panel.AddComponent<UIPanel>();
        return panel;
    }

    /// <summary>A button whose onClick calls onClick, with a sprite and the labels named.</summary>
    protected static GameObject Button(GameObject parent, string name, EventDelegate.Callback onClick, params string[] labels)
    {
        GameObject button = Sprite(parent, name);
        EventDelegate.Add(button.AddComponent<UIButton>().onClick, onClick);
        foreach (string label in labels)
        {
            Label(button, label);
        }
        return button;
    }

    /// <summary>The first object of that name under root (root included), active or not.</summary>
    protected static GameObject Find(GameObject root, string name)
    {
        if (root.name == name)
        {
            return root;
        }
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject found = Find(root.transform.GetChild(i).gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>A tap: the UI camera sends OnClick to the button of that name under root.</summary>
    protected static void Tap(GameObject root, string name)
    {
        Find(root, name).SendMessage("OnClick");
    }

    protected static string Text(GameObject root, string name)
    {
        return Find(root, name).GetComponent<UILabel>().text;
    }

    /// <summary>The screen on top of the UI stack.</summary>
    protected static GameObject Top()
    {
        return UIManager.UIManagerScript.stack_go.Peek();
    }
}
