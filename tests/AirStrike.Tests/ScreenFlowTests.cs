/*
 * Checks how GameManager moves between screens and states. CloseUI replaces the top screen while
 * keeping its state for BackUI, DestroyUI drops the state being left, None quits from a state that
 * is not the first screen, and a closed OpenUI popup returns to its opener. It also covers the
 * side bars on wide screens, the status bar following profile changes, the event manager's
 * handling of duplicate and mid-send removals, and GameState's per-stage argument snapshot. States
 * and Screens read the state stack and the UI stack as arrays, so each test can compare them
 * whole.
 */
using System.Collections;
using System.Linq;
using AirStrike;
using UnityEngine;
using Xunit;

public class ScreenFlowTests : GameTest
{
    private static void StartWithScreens(GameObject side_bars = null)
    {
        StartGame(ui =>
        {
            ui.gameHangarPrefab = ScreenPrefab("GameHangar");
            ui.gameSelectPlanePrefab = ScreenPrefab("GameSelectPlane");
            ui.gameLevelPrefab = ScreenPrefab("GameLevel");
            ui.gameResultPrefab = ScreenPrefab("GameResult");
            // Null leaves the side bars out; only the side-bar test passes a prefab.
            ui.sideBarPanelPrefab = side_bars;
        });
    }

    private static State[] States()
    {
        return GameManager.stack_state.Select(s => s.state).ToArray();
    }

    private static string[] Screens()
    {
        return UIManager.UIManagerScript.stack_go.Select(go => go.name).ToArray();
    }

    [Fact]
    public void CloseUiReplacesTheScreenAndBackUiReentersTheOneBelow()
    {
        StartWithScreens();
        GameObject menu = Top();
        IGameState menu_state = GameManager.current_state;

        // Leaving the menu with CloseUI destroys its screen, but keeps its state and parameter on
        // the stacks under the hangar's.
        GameManager.Instance.SwitchTo(new HangarState(EnterExitState.CloseUI), new HangarStateParam(0, menu), EnterExitState.CloseUI);

        Assert.True(menu == null);
        Assert.Equal(new[] { "GameHangar(Clone)" }, Screens());
        Assert.Equal(new[] { State.Hangar, State.Menu }, States());
        Assert.Equal(2, GameManager.stack_stateparam.Count);
        // The new top screen's camera gets depth 2; the popup test sees the menu's camera back at
        // 1.
        Assert.Equal(2f, Top().transform.Find("Camera").GetComponent<Camera>().depth);

        // BackUI pops the hangar and re-enters the same menu state object, rebuilding the menu's
        // screen.
        GameManager.Instance.SwitchTo(null, null, EnterExitState.BackUI);

        Assert.Same(menu_state, GameManager.current_state);
        Assert.Equal(new[] { State.Menu }, States());
        Assert.Single(GameManager.stack_stateparam);
        Assert.Equal(new[] { "GameMenu(Clone)" }, Screens());
    }

    [Fact]
    public void DestroyUiDropsTheLeftStateSoBackSkipsIt()
    {
        StartWithScreens();
        GameManager.Instance.SwitchTo(new HangarState(EnterExitState.CloseUI), new HangarStateParam(0, Top()), EnterExitState.CloseUI);

        // DestroyUI on leaving the hangar removes its state, so the stack goes straight from Level
        // to Menu.
        GameManager.Instance.SwitchTo(new LevelState(EnterExitState.CloseUI), new LevelStateParam(0, Top()), EnterExitState.DestroyUI);

        Assert.Equal(new[] { State.Level, State.Menu }, States());
        Assert.Equal(new[] { "GameLevel(Clone)" }, Screens());

        GameManager.Instance.SwitchTo(null, null, EnterExitState.BackUI);

        Assert.Equal(State.Menu, GameManager.current_state.state);
        Assert.Equal(new[] { "GameMenu(Clone)" }, Screens());
    }

    [Fact]
    public void DestroyUiWithoutANewStateGoesBackOneScreen()
    {
        StartWithScreens();
        GameManager.Instance.SwitchTo(new SelectPlaneState(EnterExitState.CloseUI), new StateParam(-10f, Top()), EnterExitState.CloseUI);
        GameManager.Instance.SwitchTo(new HangarState(EnterExitState.CloseUI), new HangarStateParam(0, Top()), EnterExitState.CloseUI);

        // With no new state, DestroyUI pops the top state and shows the one below it, SelectPlane
        // rather than Menu.
        GameManager.Instance.SwitchTo(null, null, EnterExitState.DestroyUI);

        Assert.Equal(State.SelectPlane, GameManager.current_state.state);
        Assert.Equal(new[] { State.SelectPlane, State.Menu }, States());
        Assert.Equal(new[] { "GameSelectPlane(Clone)" }, Screens());
    }

    [Fact]
    public void NoneEntersTheFirstScreenAndQuitsFromAnyOther()
    {
        StartWithScreens();
        Assert.False(Application.isQuitRequested);

        // None, with a state that is not the first screen, asks the application to quit.
        GameManager.Instance.SwitchTo(new HangarState(EnterExitState.CloseUI), new HangarStateParam(0, Top()), EnterExitState.None);

        Assert.True(Application.isQuitRequested);
    }

    [Fact]
    public void WideScreensGetSideBarsRedOnlyOnTheResultScreen()
    {
        GameObject side_bars = Host.Prefab(new GameObject("SideBarPanel"));
        Sprite(side_bars, "SideBarLeft");
        Sprite(side_bars, "SideBarRight");
        StartWithScreens(side_bars);
        string Bars(string side) => Find(Top(), side).GetComponent<UISprite>().spriteName;
        // At the starting width no side bars are added.
        Assert.Null(Find(Top(), "SideBarLeft"));

        // A width of 1136 brings in the bars, white on the hangar.
        Screen.width = 1136;
        GameManager.Instance.SwitchTo(new HangarState(EnterExitState.CloseUI), new HangarStateParam(0, Top()), EnterExitState.CloseUI);
        Assert.Equal(new[] { "sidebar_white", "sidebar_white" }, new[] { Bars("SideBarLeft"), Bars("SideBarRight") });

        // Switching to the result screen turns the bars red.
        GameManager.Instance.SwitchTo(new ResultState(EnterExitState.CloseUI), new ResultStateParam(0, Top()), EnterExitState.CloseUI);
        Assert.Equal(new[] { "sidebar_red", "sidebar_red" }, new[] { Bars("SideBarLeft"), Bars("SideBarRight") });
    }

    [Fact]
    public void ClosingAPopupGoesBackToTheSameOpenerScreenAndRequestsAnAd()
    {
        UIManager ui = StartGame();
        GameObject menu = Top();
        IGameState menu_state = GameManager.current_state;
        Tap(menu, "FuelAdd");
        Host.Frame();
        GameObject popup = Top();
        Assert.Equal(new[] { State.Popup, State.Menu }, States());
        int ads = AdManager.InterstitialRequests;

        // Closing destroys the popup and leaves the menu as the only screen and state. It also
        // requests one interstitial.
        Tap(popup, "Close");

        Assert.True(popup == null);
        Assert.Same(menu, Assert.Single(ui.stack_go));
        Assert.Equal(1, ui.UIParent.transform.childCount);
        Assert.Same(menu_state, GameManager.current_state);
        Assert.Equal(1f, menu.transform.Find("Camera").GetComponent<Camera>().depth);
        Assert.Equal(ads + 1, AdManager.InterstitialRequests);
    }

    [Fact]
    public void ContinueSendsTheGoWarEventAndGoesBackWithoutAnAd()
    {
        StartGame();
        UserData.Instance.addUserPlane(1);
        UserData.Instance.setSelectedPlaneId(1);
        // Opens the no-missile popup over the menu, with plane 1 owned and selected.
        PopupStateParam param = new PopupStateParam(-10, Top()) { panel_name = "NoMissilePanel", last_gameobject = Top() };
        GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param, EnterExitState.OpenUI);
        Host.Frame();
        int wars = 0;
        int ads = AdManager.InterstitialRequests;
        void OnWar(Event e) => wars++;
        Game.Instance.EventMgr.RegisterHandler(EventName.GO_WAR_EVENT, OnWar);

        Tap(Top(), "Continue");
        // The handler is removed right after the tap, so it cannot count events in later tests.
        Game.Instance.EventMgr.UnRegisterHandler(EventName.GO_WAR_EVENT, OnWar);

        Assert.Equal(1, wars);
        Assert.Equal(State.Menu, GameManager.current_state.state);
        // Continue raises one GO_WAR event and returns to the menu without the ad that Close
        // requests.
        Assert.Equal(ads, AdManager.InterstitialRequests);
    }

    [Fact]
    public void StatusBarFollowsCoinFuelAndPilotNameChanges()
    {
        StartGame();
        GameObject bar = Find(Top(), "StatusBar");

        UserData.Instance.setScore(120);
        UserData.Instance.AddCoin(500);
        UserData.Instance.SubtractFuel(2);

        Assert.Equal("16500", Text(bar, "CashNum"));
        Assert.Equal("120", Text(bar, "ScoreNum"));
        // The bar updates without a frame. Fuel 3 of 5 fills 0.6 and 4 of 5 fills 0.8, and coins
        // are 16000 + 500 = 16500.
        Assert.Equal(0.6f, Find(bar, "FuelIndicator").GetComponent<UISprite>().fillAmount, 3);
        UserData.Instance.AddFuel(1);
        Assert.Equal(0.8f, Find(bar, "FuelIndicator").GetComponent<UISprite>().fillAmount, 3);
        UserData.Instance.setPilotName("Maverick");
        Assert.Equal("Maverick", Text(bar, "PilotName"));
    }

    [Theory]
    [InlineData("FuelAdd", "NoFuelPanel")]
    [InlineData("CashAdd", "NoCashPanel")]
    [InlineData("PilotInput", "NoPilotNamePanel")]
    public void StatusBarButtonsOpenTheirPopupPanel(string button, string panel)
    {
        StartGame();

        Tap(Top(), button);
        Host.Frame();

        Assert.Equal(State.Popup, GameManager.current_state.state);
        // GetComponentsInChildren skips inactive objects, so only the root Panel and the opened
        // panel are listed while the others stay hidden.
        string[] shown = Top().GetComponentsInChildren<UIPanel>().Select(p => p.name).ToArray();
        Assert.Equal(new[] { "Panel", panel }, shown);
    }

    [Fact]
    public void EventsReachAHandlerOnceAndSkipOnesUnregisteredMidSend()
    {
        EventMgr events = Game.Instance.EventMgr;
        int calls = 0;
        int late = 0;
        void Count(Event e) => calls++;
        void Late(Event e) => late++;
        void Drop(Event e) => events.UnRegisterHandler(EventName.GO_WAR_EVENT, Late);
        events.RegisterHandler(EventName.GO_WAR_EVENT, Count);
        // Registering the same handler twice still calls it only once per send.
        events.RegisterHandler(EventName.GO_WAR_EVENT, Count);
        // Drop runs before Late and removes it during the send, so Late is never called.
        events.RegisterHandler(EventName.GO_WAR_EVENT, Drop);
        events.RegisterHandler(EventName.GO_WAR_EVENT, Late);

        events.SendEvent(new OnGoWarEvent());
        // Late is already gone, so these two removals restore the shared event manager.
        events.UnRegisterHandler(EventName.GO_WAR_EVENT, Count);
        events.UnRegisterHandler(EventName.GO_WAR_EVENT, Drop);

        Assert.Equal(1, calls);
        Assert.Equal(0, late);
    }

    [Fact]
    public void StateArgumentsKeepAStagesOtherKeysAndComeBackFromASnapshot()
    {
        GameState args = new GameState();
        args.setStateValue(State.Level, "map", "3");
        args.setStateValue(State.Level, "mode", "2");
        GameState.current_state = State.Level;
        // The snapshot is taken while Level is current, so it carries that stage and both of its
        // keys.
        Hashtable snapshot = args.getCurrentState();

        GameState.current_state = State.Menu;
        // Moving to Menu and clearing state_arg shows that the values come back from the snapshot
        // alone.
        args.state_arg = null;
        args.setCurrentState(snapshot);

        Assert.Equal(State.Level, GameState.current_state);
        Assert.Equal("3", args.getStateValueByKey(State.Level, "map"));
        Assert.Equal("2", args.getStateValueByKey(State.Level, "mode"));
    }
}
