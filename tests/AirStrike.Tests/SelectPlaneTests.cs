/*
 * Drives the plane selection screen through the real game flow and checks what the player sees and
 * what the profile holds afterwards. PlaneBoxPrefab and SelectPlanePrefab build bare object trees
 * with the child names and components the screen code looks up. Open starts the game with those
 * prefabs and switches from the menu to the select-plane state. The tests then tap the buttons
 * inside a plane's box. They read the coin balance, the selected plane, the state and the UI
 * stack.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class SelectPlaneTests : GameTest
{
    /// <summary>
    /// Builds a plane card with the children the screen fills per plane: four performance bars, a
    /// weapon box, the name labels, the three buttons, the plane sprite, the lock overlay and an
    /// equipment label prefab.
    /// </summary>
    private static GameObject PlaneBoxPrefab()
    {
        GameObject go = Host.Prefab(new GameObject("PlaneBox"));
        PlaneBox box = go.AddComponent<PlaneBox>();
        box.performance_bar = Child(go, "Performance");
        foreach (string bar in new[] { "SpeedFG", "MobilityFG", "AttackFG", "DefenseFG" })
        {
            Sprite(box.performance_bar, bar);
        }
        box.weapon_box = Sprite(go, "WeaponBox");
        box.name_bar = Child(go, "NameBar");
        Label(box.name_bar, "FullName");
        Label(box.name_bar, "Name");
        // PlaneBox wires Unlock and Equip itself.
        box.unlock_btn = Button(go, "Unlock", null, "Label");
        box.equip_btn = Button(go, "Equip", null, "Label");
        // Only Buy is routed through the box's own ButtonMessage.
        box.buy_btn = Button(go, "Buy", box.ButtonMessage, "Label");
        box.plane = Sprite(go, "Plane");
        box.hangar_equipment_label = Host.Prefab(new GameObject("Equipment"));
        box.hangar_equipment_label.AddComponent<UILabel>();
        box.lockui = Child(go, "Lock");
        return go;
    }

    private static GameObject SelectPlanePrefab()
    {
        // The screen's buttons report to GameSelectPlane.ButtonMessage, so the test taps reach the
        // screen logic.
        GameObject go = ScreenPrefab("GameSelectPlane");
        GameSelectPlane screen = go.AddComponent<GameSelectPlane>();
        GameObject camera = Find(go, "Camera");
        screen.planebox_prefab = PlaneBoxPrefab();
        screen.planebox_scrollview_grid = Child(camera, "Grid");
        screen.dialog = Child(camera, "Dialog");
        // The dialog label gets a TypewriterEffect because the screen's dialog text goes through
        // one.
        Label(screen.dialog, "DialogContent").AddComponent<TypewriterEffect>();
        Button(screen.dialog, "Next", screen.ButtonMessage);
        Button(camera, "Hangar", screen.ButtonMessage);
        Button(camera, "Back", screen.ButtonMessage);
        return go;
    }

    private static GameObject Open()
    {
        StartGame(ui =>
        {
            // The hangar and level prefabs are registered as well because the Hangar and Next
            // buttons switch to those screens.
            ui.gameSelectPlanePrefab = SelectPlanePrefab();
            ui.gameHangarPrefab = ScreenPrefab("GameHangar");
            ui.gameLevelPrefab = ScreenPrefab("GameLevel");
        });
        // The switch starts from the current top screen, the menu, and closes it on the way out.
        GameManager.Instance.SwitchTo(new SelectPlaneState(EnterExitState.CloseUI), new StateParam(-10f, Top()), EnterExitState.CloseUI);
        // One frame lets the new screen build its plane boxes before the tests read them.
        Host.Frame();
        return Top();
    }

    private static GameObject Box(GameObject screen, int plane_id, string part)
    {
        // Plane boxes are named "PlaneBox" plus the plane id, so Box(screen, 4, "Unlock") finds
        // the Unlock child of PlaneBox4.
        return Find(Find(screen, "PlaneBox" + plane_id), part);
    }

    [Fact]
    public void OffersPlanesOneAndFourWithTheFirstDialog()
    {
        GameObject screen = Open();

        Assert.Equal("XF-1 Kestrel", Text(Box(screen, 1, "NameBar"), "FullName"));
        Assert.Equal("SK-4 Saber", Text(Box(screen, 4, "NameBar"), "FullName"));
        Assert.Equal("12000", Text(Box(screen, 4, "Unlock"), "Label"));
        Assert.StartsWith("MISSILE:Arrow x4", Text(Box(screen, 4, "WeaponBox"), "Missile_3"));
        Assert.Equal("Welcome pilot! Choose your first fighter.", Text(screen, "DialogContent"));
        // With no plane chosen yet, Next is kept at zero scale so it cannot be seen.
        Assert.Equal(Vector3.zero, Find(screen, "Next").transform.localScale);
    }

    [Fact]
    public void UnlockBuysThePlaneForCoinsAndShowsNext()
    {
        GameObject screen = Open();

        Tap(Box(screen, 4, "Unlock"), "Unlock");

        // A new profile starts with 16000 coins, and unlocking plane 4 for its listed 12000 leaves
        // 4000.
        Assert.Equal(4000, UserData.Instance.getUserCoin());
        Assert.Equal(4, UserData.Instance.getSelectedPlaneId());
        Assert.Equal(Vector3.zero, Box(screen, 4, "Unlock").transform.localScale);
        Assert.Equal("Equipped", Text(Box(screen, 4, "Equip"), "Label"));
        Assert.Equal("Great choice! Now press Next to pick your mission.", Text(screen, "DialogContent"));
        Assert.Equal(Vector3.one, Find(screen, "Next").transform.localScale);
        // Reading the saved data back proves the unlock was written to disk, not only held in
        // memory.
        GameData.Instance.ReadUserData();
        Assert.False(UserData.Instance.isUserPlaneLocked(4));
    }

    [Fact]
    public void ASecondUnlockChargesOnce()
    {
        GameObject screen = Open();
        Tap(Box(screen, 4, "Unlock"), "Unlock");
        // 4000 left plus 20000 gives 24000, and the later unlock of plane 1 leaves 12000, so that
        // one tap charges 12000 exactly once.
        UserData.Instance.AddCoin(20000);

        Tap(Box(screen, 1, "Unlock"), "Unlock");

        Assert.Equal(12000, UserData.Instance.getUserCoin());
        // A second plane does not end the selection, so the screen stays open.
        Assert.Equal(State.SelectPlane, GameManager.current_state.state);
    }

    [Fact]
    public void UnlockWithTooFewCoinsOpensTheNoCashPopup()
    {
        GameObject screen = Open();
        // 16000 minus 6000 leaves 10000, below the 12000 that plane 1 costs.
        UserData.Instance.SubtractCoin(6000);

        Tap(Box(screen, 1, "Unlock"), "Unlock");

        Assert.Equal(10000, UserData.Instance.getUserCoin());
        Assert.True(UserData.Instance.isUserPlaneLocked(1));
        Assert.Equal(State.Popup, GameManager.current_state.state);
        Assert.True(Find(Top(), "NoCashPanel").activeSelf);
        // The popup is pushed over the screen rather than replacing it, so the screen sits second
        // on the stack.
        Assert.Equal(screen, UIManager.UIManagerScript.stack_go.ToArray()[1]);
    }

    [Fact]
    public void BuyGetsThePlaneOnTheMarketAndEquipSwitchesPlanes()
    {
        GameObject screen = Open();
        Tap(Box(screen, 4, "Unlock"), "Unlock");
        // Makes the stubbed store report the market purchase as paid.
        SoomlaStore.MarketPays = true;

        Tap(Box(screen, 1, "Buy"), "Buy");
        Assert.Equal("com.example.airstrike.fighter1", SoomlaStore.LastProductId);
        Assert.Equal(1, UserData.Instance.getSelectedPlaneId());
        // Coins are unchanged at the 4000 left after the unlock, because the market purchase costs
        // no coins.
        Assert.Equal(4000, UserData.Instance.getUserCoin());

        Tap(Box(screen, 4, "Equip"), "Equip");
        Assert.Equal(4, UserData.Instance.getSelectedPlaneId());
        Assert.Equal("Equipped", Text(Box(screen, 4, "Equip"), "Label"));
        // Equipping one plane switches the other owned plane back to "Equip".
        Assert.Equal("Equip", Text(Box(screen, 1, "Equip"), "Label"));
    }

    [Theory]
    [InlineData("Hangar", State.Hangar, "GameHangar(Clone)")]
    [InlineData("Next", State.Level, "GameLevel(Clone)")]
    [InlineData("Back", State.Menu, "GameMenu(Clone)")]
    public void ButtonsSwitchToTheirScreens(string button, State state, string shown)
    {
        Tap(Open(), button);

        Assert.Equal(state, GameManager.current_state.state);
        Assert.Equal(shown, Top().name);
        // Each switch closes the select screen, so only the new screen is left on the stack.
        Assert.Single(UIManager.UIManagerScript.stack_go);
    }

    [Fact]
    public void ClosesAtOnceWhenAPlaneIsAlreadyChosen()
    {
        StartGame(ui => ui.gameSelectPlanePrefab = SelectPlanePrefab());
        // Owning a plane before the screen opens makes the screen hand control straight back to
        // the menu.
        UserData.Instance.addUserPlane(1);
        GameManager.Instance.SwitchTo(new SelectPlaneState(EnterExitState.CloseUI), new StateParam(-10f, Top()), EnterExitState.CloseUI);
        Host.Frame();

        Assert.Equal(State.Menu, GameManager.current_state.state);
        Assert.Equal("GameMenu(Clone)", Top().name);
        Assert.Single(UIManager.UIManagerScript.stack_go);
    }
}
