/*
 * Opens the coin shop with a bare prefab and checks its labels, its layout and its purchases.
 * ShopPrefab creates one box per price id in Boxes, each with a Buy button named "Buy" plus that
 * id. Open can change the new profile before the switch, so the shop is built from that state.
 * Purchases go through the stubbed store, which records the last product id.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    // The boxes by their item price ids; the one at index 6 stands in for the special offer once it is owned.
    private static readonly int[] Boxes = { 12, 1, 2, 3, 4, 5, 10, 20 };

    private static GameObject ShopPrefab()
    {
        GameObject go = ScreenPrefab("GameShop");
        GameShop shop = go.AddComponent<GameShop>();
        GameObject camera = Find(go, "Camera");
        shop.grid = Child(camera, "Grid");
        shop.grid.AddComponent<UIGrid>();
        shop.shopboxes = new GameObject[Boxes.Length];
        for (int i = 0; i < Boxes.Length; i++)
        {
            // Box and button names carry the price id, so the tests can find them with Find(shop,
            // "Buy2") or "ShopBox3".
            GameObject box = shop.shopboxes[i] = Child(shop.grid, "ShopBox" + Boxes[i]);
            Button(box, "Buy" + Boxes[i], shop.ButtonMessage, "Label");
            Label(box, "Desc");
            Sprite(box, "Image");
        }
        Button(camera, "Back", shop.ButtonMessage);
        return go;
    }

    private static GameObject Open(System.Action<UserData> owned = null)
    {
        StartGame(ui => ui.gameShopPrefab = ShopPrefab());
        // Runs after the profile exists but before the shop opens, so owned items and planes are
        // already in place when the boxes are filled.
        owned?.Invoke(UserData.Instance);
        GameManager.Instance.SwitchTo(new ShopState(EnterExitState.CloseUI), new StateParam(-10f, Top()), EnterExitState.CloseUI);
        Host.Frame();
        return Top();
    }

    [Fact]
    public void ShopShowsPricesNamesAndTheSpecialOffer()
    {
        GameObject shop = Open();

        Assert.Equal("$0.99 Buy", Text(Find(shop, "Buy1"), "Label"));
        Assert.Equal("$7.99 Buy", Text(Find(shop, "Buy20"), "Label"));
        Assert.Equal("35000 Coins", Text(Find(shop, "ShopBox3"), "Desc"));
        Assert.True(Find(shop, "ShopBox12").activeSelf);
        Assert.False(Find(shop, "ShopBox10").activeSelf);
        // With the special offer shown and ShopBox10 hidden, the grid is laid out six boxes to a
        // line.
        Assert.Equal(6, Find(shop, "Grid").GetComponent<UIGrid>().maxPerLine);
    }

    [Fact]
    public void OwnedOfferAndPlanesChangeTheBoxes()
    {
        GameObject shop = Open(user =>
        {
            user.AddItem(12, 1);
            user.addUserPlane(1);
            user.addUserPlane(4);
        });

        Assert.False(Find(shop, "ShopBox12").activeSelf);
        Assert.True(Find(shop, "ShopBox10").activeSelf);
        // Once the offer is owned the boxes switch places and the grid drops to five per line.
        Assert.Equal(5, Find(shop, "Grid").GetComponent<UIGrid>().maxPerLine);
        Assert.Equal("unlock_all_plane_4", Find(Find(shop, "ShopBox20"), "Image").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void APaidSpecialOfferRedrawsTheShop()
    {
        GameObject shop = Open();
        SoomlaStore.MarketPays = true;

        // Paying for the offer redraws the shop at once, with no need to reopen it.
        Tap(shop, "Buy12");

        Assert.False(Find(shop, "ShopBox12").activeSelf);
        Assert.True(Find(shop, "ShopBox10").activeSelf);
        Assert.Equal(5, Find(shop, "Grid").GetComponent<UIGrid>().maxPerLine);
    }

    [Fact]
    public void BuyPaysOnTheMarketAndBackReturnsToTheMenu()
    {
        GameObject shop = Open();
        SoomlaStore.MarketPays = true;

        Tap(shop, "Buy2");
        Assert.Equal("com.example.airstrike.coins2", SoomlaStore.LastProductId);
        // 16000 starting coins plus the 12000 from the coins2 pack gives 28000.
        Assert.Equal(28000, UserData.Instance.getUserCoin());

        Tap(shop, "Back");
        // A frame lets the menu build before its coin label is read.
        Host.Frame();
        Assert.Equal(State.Menu, GameManager.current_state.state);
        Assert.Equal("28000", Text(Top(), "CashNum"));
    }
}
