/*
 * Exercises the popups opened from the menu: the no-fuel, no-cash, locked-map, no-missile,
 * pilot-name and control panels. Each test starts a game and opens a popup, either by tapping a
 * status-bar button or through OpenPopup. It then taps buttons and checks the screen, the UserData
 * singleton and, through Saved, what was written to the data file. A coin purchase that falls
 * short opens the no-cash popup on top of the current one. Market purchases are checked by the
 * last product id and the interstitial counter, and the numbers rest on a start of 16000 coins and
 * a full tank of 5.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
    // Opens a popup panel over the screen on top, as StatusBar.ButtonMessage does.
    private static GameObject OpenPopup(string panel)
    {
        GameObject opener = Top();
        PopupStateParam param = new PopupStateParam(-10f, opener) { panel_name = panel, last_gameobject = opener };
        // OpenUI leaves the opener on the UI stack under the popup, while CloseUI would replace
        // the screen.
        GameManager.Instance.SwitchTo(new PopupState(EnterExitState.CloseUI), param, EnterExitState.OpenUI);
        // One frame lets the popup's startup fill in its panel before the caller reads it.
        Host.Frame();
        return Top();
    }

    private static GameObject TapAndShow(string button)
    {
        Tap(Top(), button);
        Host.Frame();
        return Top();
    }

    // The menu screen, at the bottom of the UI stack.
    private static GameObject Menu()
    {
        return UIManager.UIManagerScript.stack_go.Last();
    }

    // The profile as saved: read back from the data file.
    private static UserData Saved()
    {
        GameData.Instance.ReadUserData();
        return UserData.Instance;
    }

    private static string SpriteName(GameObject root, string name)
    {
        return Find(root, name).GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void NoFuelPopupShowsPricesAndTheRefillCountdown()
    {
        StartGame();
        // Fuel goes from 5 to 3, so the tank is not full and the refill clock runs.
        UserData.Instance.SubtractFuel(2);
        // Moving the refill start back fakes elapsed time without the test having to wait.
        UserData.Instance.last_start_auto_generate_fuel_time -= 100;

        GameObject popup = TapAndShow("FuelAdd");

        Assert.True(Find(popup, "NoFuelPanel").activeSelf);
        Assert.False(Find(popup, "NoCashPanel").activeSelf);
        // Each button's labels carry its price: 500 coins for the refill, or $0.99 on the market.
        Assert.Equal("500", Text(Find(popup, "CashFuel"), "Cash"));
        Assert.Equal("$0.99 Buy", Text(Find(popup, "MoneyFuel"), "Money"));
        // 100 of the tank's 300 seconds have passed; the clock may tick once meanwhile.
        Assert.Contains(Text(popup, "Timer"), new[] { "03:20", "03:19" });
    }

    [Fact]
    public void CashFuelFillsTheTankForCoins()
    {
        StartGame();
        UserData.Instance.SubtractFuel(3);
        TapAndShow("FuelAdd");

        // The refill costs 500 coins (16000 − 500 = 15500), and the tap returns to the menu with a
        // full fuel bar.
        GameObject menu = TapAndShow("CashFuel");

        Assert.Equal(State.Menu, GameManager.current_state.state);
        Assert.Equal("15500", Text(menu, "CashNum"));
        Assert.Equal(1f, Find(menu, "FuelIndicator").GetComponent<UISprite>().fillAmount);
        // The saved profile must hold the same 5 fuel and 15500 coins that the menu shows.
        UserData saved = Saved();
        Assert.Equal(5, saved.getUserFuel());
        Assert.Equal(15500, saved.getUserCoin());
    }

    [Fact]
    public void CashFuelWithTooFewCoinsOpensTheNoCashPopupOverIt()
    {
        StartGame();
        UserData.Instance.SubtractFuel(3);
        // 16000 − 15600 leaves 400 coins, which is short of the 500 refill.
        UserData.Instance.SubtractCoin(15600);
        GameObject fuel_popup = TapAndShow("FuelAdd");

        GameObject cash_popup = TapAndShow("CashFuel");

        Assert.NotSame(fuel_popup, cash_popup);
        // The stack holds the menu, the fuel popup and the no-cash popup. The no-cash panel's
        // depth must be greater so it draws above the fuel panel.
        Assert.Equal(3, UIManager.UIManagerScript.stack_go.Count);
        Assert.True(Find(cash_popup, "NoCashPanel").activeSelf);
        Assert.True(Find(cash_popup, "NoCashPanel").GetComponent<UIPanel>().depth
            > Find(fuel_popup, "NoFuelPanel").GetComponent<UIPanel>().depth);
        // The failed buy changes neither fuel nor coins.
        Assert.Equal(2, UserData.Instance.getUserFuel());
        Assert.Equal(400, UserData.Instance.getUserCoin());
    }

    [Fact]
    public void CashFuelWithAFullTankTakesNoCoins()
    {
        StartGame();
        GameObject popup = TapAndShow("FuelAdd");

        // With a full tank, the tap leaves the same popup on top and takes no coins.
        Assert.Same(popup, TapAndShow("CashFuel"));
        Assert.Equal(16000, UserData.Instance.getUserCoin());
        Assert.Equal(5, UserData.Instance.getUserFuel());
    }

    [Fact]
    public void MoneyFuelAsksTheMarketForFuelAndCreditsNothingUnpaid()
    {
        StartGame();
        UserData.Instance.SubtractFuel(3);
        TapAndShow("FuelAdd");
        // The counter is read after the popup opens, so only the market tap's ad is counted.
        int ads = AdManager.InterstitialRequests;

        // MarketPays is not set in this test, and the asserts expect the request to go out while
        // crediting no fuel.
        TapAndShow("MoneyFuel");

        Assert.Equal("com.example.airstrike.fuel", SoomlaStore.LastProductId);
        Assert.Equal(ads + 1, AdManager.InterstitialRequests);
        Assert.Equal(2, UserData.Instance.getUserFuel());
    }

    [Fact]
    public void NoCashPopupShowsEachPacksPriceAndAmount()
    {
        StartGame();
        GameObject popup = TapAndShow("CashAdd");

        string[] prices = { "$0.99 Buy", "$1.99 Buy", "$4.99 Buy", "$9.99 Buy", "$19.99 Buy" };
        string[] amounts = { "x5000", "x12000", "x35000", "x80000", "x180000" };
        // The pack buttons are named MoneyCash1 to MoneyCash5, and button i + 1 shows prices[i]
        // and amounts[i].
        for (int i = 0; i < 5; i++)
        {
            GameObject pack = Find(popup, "MoneyCash" + (i + 1));
            Assert.Equal(prices[i], Text(pack, "Money"));
            Assert.Equal(amounts[i], Text(pack, "Amount"));
        }
    }

    [Fact]
    public void MoneyCashBuysThatPackOnTheMarket()
    {
        StartGame();
        TapAndShow("CashAdd");
        int ads = AdManager.InterstitialRequests;

        // Each pack button asks for its own product. Two taps give two ads and no coins.
        TapAndShow("MoneyCash2");
        Assert.Equal("com.example.airstrike.coins2", SoomlaStore.LastProductId);
        TapAndShow("MoneyCash5");
        Assert.Equal("com.example.airstrike.coins5", SoomlaStore.LastProductId);

        Assert.Equal(ads + 2, AdManager.InterstitialRequests);
        Assert.Equal(16000, UserData.Instance.getUserCoin());
    }

    [Fact]
    public void LockedMapPopupShowsTheMapsPricesAndScore()
    {
        StartGame();
        // Map 3 is locked at the start, so its panel shows lock_map_3, a 20000-coin price and a
        // needed score of 500.
        UserData.Instance.setSelectedLevel(3);

        GameObject popup = OpenPopup("LevelLockedPanel");

        Assert.Equal("lock_map_3", SpriteName(popup, "LevelSprite"));
        Assert.Equal("20000", Text(Find(popup, "CashUnlock"), "Cash"));
        Assert.Equal("$0.99 Buy", Text(Find(popup, "MoneyUnlock"), "Money"));
        Assert.Equal("500", Text(popup, "NeedScore"));
    }

    [Fact]
    public void CashUnlockUnlocksTheMapForCoinsWithAchievement5()
    {
        StartGame();
        // 16000 + 20000 = 36000 coins. Unlocking map 4 leaves 6000, so map 4 costs 30000, more
        // than map 3's 20000.
        UserData.Instance.AddCoin(20000);
        UserData.Instance.setSelectedLevel(4);
        OpenPopup("LevelLockedPanel");

        GameObject menu = TapAndShow("CashUnlock");

        Assert.Equal("6000", Text(menu, "CashNum"));
        UserData saved = Saved();
        Assert.Equal(0, saved.isUserLevelLocked(4));
        // Only the selected map opens: map 3 stays locked, and achievement 5 comes with the
        // unlock.
        Assert.Equal(1, saved.isUserLevelLocked(3));
        Assert.True(saved.isUserAchievementUnlocked(5));
        Assert.Equal(6000, saved.getUserCoin());
    }

    [Fact]
    public void CashUnlockWithTooFewCoinsOpensTheNoCashPopup()
    {
        StartGame();
        // 16000 coins fall short of map 3's 20000.
        UserData.Instance.setSelectedLevel(3);
        GameObject level_popup = OpenPopup("LevelLockedPanel");

        GameObject cash_popup = TapAndShow("CashUnlock");

        Assert.NotSame(level_popup, cash_popup);
        Assert.True(Find(cash_popup, "NoCashPanel").activeSelf);
        Assert.Equal(1, UserData.Instance.isUserLevelLocked(3));
        Assert.Equal(16000, UserData.Instance.getUserCoin());
    }

    [Fact]
    public void MoneyUnlockBuysMaps3And4OnTheMarket()
    {
        StartGame();
        UserData.Instance.setSelectedLevel(3);
        OpenPopup("LevelLockedPanel");
        int ads = AdManager.InterstitialRequests;

        TapAndShow("MoneyUnlock");
        Assert.Equal("com.example.airstrike.unlockmap3", SoomlaStore.LastProductId);
        // The popup stays on top, and the next tap reads the newly selected level.
        UserData.Instance.setSelectedLevel(4);
        TapAndShow("MoneyUnlock");
        Assert.Equal("com.example.airstrike.unlockmap4", SoomlaStore.LastProductId);
        // Map 1 has no market price: nothing is asked.
        UserData.Instance.setSelectedLevel(1);
        TapAndShow("MoneyUnlock");

        // The two priced taps cost one interstitial each and the map 1 tap none, hence +2. Unpaid,
        // map 3 stays locked.
        Assert.Equal(ads + 2, AdManager.InterstitialRequests);
        Assert.Equal(1, UserData.Instance.isUserLevelLocked(3));
    }

    [Fact]
    public void NoMissilePopupListsThePlanesMissilesWithStockAndPrices()
    {
        StartGame();
        UserData.Instance.addUserPlane(2);

        // With plane 2 added, the grid lists two missile rows. Each row has its name, stock in
        // brackets, coin price and market price.
        GameObject grid = Find(OpenPopup("NoMissilePanel"), "Grid");

        Assert.Equal(2, grid.transform.childCount);
        GameObject lance = grid.transform.GetChild(0).gameObject;
        Assert.Equal(new[] { "Lance", "[4]", "600", "$0.99" },
            new[] { Text(lance, "Missile"), Text(lance, "Total"), Text(lance, "Cash"), Text(lance, "Money") });
        GameObject dart = grid.transform.GetChild(1).gameObject;
        Assert.Equal(new[] { "Dart", "[8]", "400", "$0.99" },
            new[] { Text(dart, "Missile"), Text(dart, "Total"), Text(dart, "Cash"), Text(dart, "Money") });
        // Full scale shows a buy button. Rows of a plane the player does not own shrink it to zero
        // instead, as the last missile test checks.
        Assert.Equal(Vector3.one, Find(dart, "CashBuy").transform.localScale);
    }

    [Fact]
    public void CashBuyAddsMissilesForCoins()
    {
        StartGame();
        UserData.Instance.addUserPlane(1);
        GameObject popup = OpenPopup("NoMissilePanel");

        // The buy updates the row and the menu's coin label in place, so no frame is run. 4
        // missiles become 14 and 16000 coins become 15600: 10 missiles for 400 coins.
        Tap(popup, "CashBuy");

        Assert.Equal("[14]", Text(popup, "Total"));
        Assert.Equal("15600", Text(Menu(), "CashNum"));
        UserData saved = Saved();
        Assert.Equal(14, saved.getUserMissileNum(1));
        Assert.Equal(15600, saved.getUserCoin());
    }

    [Fact]
    public void CashBuyWithTooFewCoinsOpensTheNoCashPopup()
    {
        StartGame();
        UserData.Instance.addUserPlane(1);
        // 16000 − 15700 leaves 300 coins, under the 400 that the row costs.
        UserData.Instance.SubtractCoin(15700);
        GameObject missile_popup = OpenPopup("NoMissilePanel");

        GameObject cash_popup = TapAndShow("CashBuy");

        Assert.NotSame(missile_popup, cash_popup);
        Assert.True(Find(cash_popup, "NoCashPanel").activeSelf);
        Assert.Equal(4, UserData.Instance.getUserMissileNum(1));
        Assert.Equal(300, UserData.Instance.getUserCoin());
    }

    [Fact]
    public void MoneyBuyAsksTheMarketForTheRowsMissiles()
    {
        StartGame();
        UserData.Instance.addUserPlane(1);
        OpenPopup("NoMissilePanel");
        int ads = AdManager.InterstitialRequests;

        // Unpaid, the tap names the missile1 product and costs an ad, while stock stays at 4.
        TapAndShow("MoneyBuy");

        Assert.Equal("com.example.airstrike.missile1", SoomlaStore.LastProductId);
        Assert.Equal(ads + 1, AdManager.InterstitialRequests);
        Assert.Equal(4, UserData.Instance.getUserMissileNum(1));
    }

    [Fact]
    public void PaidMoneyBuyShowsTheNewStockInTheRow()
    {
        StartGame();
        UserData.Instance.addUserPlane(1);
        GameObject popup = OpenPopup("NoMissilePanel");
        // Paying is turned on only after the popup opens. The market buy then adds 30 missiles (4
        // → 34), shown in the row and saved.
        SoomlaStore.MarketPays = true;

        Tap(popup, "MoneyBuy");

        Assert.Equal("[34]", Text(popup, "Total"));
        Assert.Equal(34, Saved().getUserMissileNum(1));
    }

    [Fact]
    public void ALockedPlanesRowsHideTheBuyButtons()
    {
        StartGame();
        // The hangar can have a plane selected that the player does not own.
        UserData.Instance.selected_plane_id = 3;

        GameObject grid = Find(OpenPopup("NoMissilePanel"), "Grid");

        Assert.Equal(2, grid.transform.childCount);
        GameObject row = grid.transform.GetChild(0).gameObject;
        Assert.Equal("Pike", Text(row, "Missile"));
        // Both buy buttons of a row for an unowned plane are shrunk to zero scale rather than
        // removed.
        Assert.Equal(Vector3.zero, Find(row, "CashBuy").transform.localScale);
        Assert.Equal(Vector3.zero, Find(row, "MoneyBuy").transform.localScale);
    }

    [Fact]
    public void SaveKeepsThePilotNameWithoutSpecialCharacters()
    {
        StartGame();
        string name = UserData.Instance.getPilotName();
        GameObject popup = TapAndShow("PilotInput");
        // The input opens with the current pilot name in both its value and its label.
        Assert.Equal(name, Find(popup, "Input").GetComponent<UIInput>().value);
        Assert.Equal(name, Text(Find(popup, "Input"), "Label"));

        // Save strips the space, ! and ? but keeps letters, digits and the underscore, so "Red
        // Baron_1917!?" becomes "RedBaron_1917".
        Find(popup, "Input").GetComponent<UIInput>().value = "Red Baron_1917!?";
        GameObject menu = TapAndShow("Save");

        Assert.Equal("RedBaron_1917", Text(menu, "PilotName"));
        Assert.Equal("RedBaron_1917", Saved().getPilotName());
    }

    [Fact]
    public void ControlPopupTurnsEachOptionOffAndOn()
    {
        StartGame();
        GameObject popup = OpenPopup("ControlPanel");
        // The light sprite marks the chosen button of each On/Off pair, and Joystick starts on.
        Assert.Equal("button_21_light", SpriteName(popup, "JoystickOn"));

        Tap(popup, "JoystickOff");
        Tap(popup, "VerticalInverseOff");
        Tap(popup, "SimpleControlOff");
        // Turning SimpleControl off and then on again must end on, with the light sprite back on
        // its On button.
        Tap(popup, "SimpleControlOn");

        Assert.Equal("button_21_normal", SpriteName(popup, "JoystickOn"));
        Assert.Equal("button_21_light", SpriteName(popup, "JoystickOff"));
        Assert.Equal("button_21_light", SpriteName(popup, "VerticalInverseOff"));
        Assert.Equal("button_21_light", SpriteName(popup, "SimpleControlOn"));
        Assert.Equal("button_21_normal", SpriteName(popup, "SimpleControlOff"));
        UserData saved = Saved();
        Assert.False(saved.isJoystick());
        Assert.False(saved.isInverse());
        Assert.True(saved.isSimpleControl());
    }

    [Fact]
    public void DefaultTurnsAllControlsBackOn()
    {
        StartGame();
        GameObject popup = OpenPopup("ControlPanel");
        Tap(popup, "JoystickOff");
        Tap(popup, "VerticalInverseOff");
        Tap(popup, "SimpleControlOff");

        // Default turns every option back on, both in the sprites and in the saved profile.
        Tap(popup, "Default");

        foreach (string option in new[] { "Joystick", "VerticalInverse", "SimpleControl" })
        {
            Assert.Equal("button_21_light", SpriteName(popup, option + "On"));
            Assert.Equal("button_21_normal", SpriteName(popup, option + "Off"));
        }
        UserData saved = Saved();
        Assert.True(saved.isJoystick() && saved.isInverse() && saved.isSimpleControl());
    }
}
