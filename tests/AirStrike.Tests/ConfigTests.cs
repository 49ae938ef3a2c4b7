/*
 * Exercises the read-only lookup tables for planes, equipment, missiles, item and plane prices,
 * market products, nicknames and game settings, plus the FXUtils helpers that parse names, encode
 * text and compute time stamps. Each test reads the shared singleton instances and checks both a
 * hit and a miss, and a miss is expected to return null rather than throw. One test reloads two
 * price tables under a culture that writes decimals with a comma, then puts the machine culture
 * back before asserting, to show the parsed values don't depend on CurrentCulture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

public class ConfigTests : GameTest
{
    [Fact]
    public void BrowsingPlanesVisitsEachOnceAndWrapsAround()
    {
        PlaneConfig planes = PlaneConfig.Instance;
        List<int> seen = new List<int>();
        // The walk starts at plane 1 and goes right until it comes back to 1. The cap of 5 ends
        // the loop if the ring never closes, so a broken ring fails the assertion instead of
        // hanging the test.
        int id = 1;
        do
        {
            seen.Add(id);
            int next = planes.GetRightPlane(id).id;
            // Going left from the right neighbour must lead back, which proves the two browse
            // directions are inverses.
            Assert.Equal(id, planes.GetLeftPlane(next).id);
            id = next;
        } while (id != 1 && seen.Count < 5);

        // Sorting makes the check independent of browse order, and exactly four entries means each
        // plane was visited once.
        Assert.Equal(new[] { 1, 2, 3, 4 }, seen.OrderBy(i => i));
    }

    [Fact]
    public void CountriesAndEquipmentComeFromThePlanes()
    {
        PlaneConfig planes = PlaneConfig.Instance;
        Assert.Equal(new[] { "RU", "US" }, planes.getCountries().OrderBy(c => c));
        Assert.Equal(new[] { 3, 4 }, planes.getPlanesByCountry("RU").Select(p => p.id).OrderBy(i => i));
        // A country with no planes gives null, not an empty list.
        Assert.Null(planes.getPlanesByCountry("CN"));

        // Equipment is picked by plane id, a second id and a type name, and the test expects this
        // one to be the A2 rocket with 8 rounds.
        Equipment a2 = planes.getEquipmentByIdAndType(2, 1, "Missile");
        Assert.Equal(("weapon_rocket_A2", 8), (a2.name, a2.num));
        Assert.Equal("Pike", planes.getMissileInfoByEquipment(planes.getEquipmentByPlaneIdAndName(3, "weapon_rocket")).name);
        // Bullet equipment has no missile info, so the lookup gives null.
        Assert.Null(planes.getMissileInfoByEquipment(planes.getEquipmentByIdAndType(2, 1, "Bullet")));
    }

    [Fact]
    public void PricesAreFoundByUnitOrNull()
    {
        // The same item price id can carry one price per unit, here both a coin price and a money
        // price.
        Assert.Equal(500f, ItemPriceConfig.Instance.getPriceByIdAndUnit(11, "Coin").price);
        Assert.Equal(0.99f, ItemPriceConfig.Instance.getPriceByIdAndUnit(11, "Money").price);
        // Id 1 has no coin price and id 99 has no price at all, and both give null.
        Assert.Null(ItemPriceConfig.Instance.getPriceByIdAndUnit(1, "Coin"));
        Assert.Null(ItemPriceConfig.Instance.getPriceByIdAndUnit(99, "Money"));

        Assert.Equal(36000f, PlanePriceConfig.Instance.getPriceByPlaneAndUnit(3, "Coin").price);
        Assert.Null(PlanePriceConfig.Instance.getPriceByPlaneAndUnit(9, "Coin"));
        // Reverse lookup: a plane price found from its item price id.
        Assert.Equal(4, PlanePriceConfig.Instance.getPlanePriceByItemPriceId(24).plane_id);

        Assert.Equal(20, MissileConfig.Instance.GetMissilePriceByUnit(2, "Money").num);
        Assert.Null(MissileConfig.Instance.GetMissilePriceByUnit(2, "Gold"));
        Assert.Equal(4, MissileConfig.Instance.getMissileInfoByItemPriceId(34).id);

        // A device whose language writes decimals with a comma reads the same prices.
        CultureInfo machine = CultureInfo.CurrentCulture;
        // Under de-DE, 0.99 is written "0,99", so a culture-bound parse of the same data would
        // give a different number.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        ItemPriceConfig.Instance.Load();
        IAPConfig.Instance.Load();
        CultureInfo.CurrentCulture = machine;
        // Both loaders must still read 0.99 after the reload.
        Assert.Equal((0.99f, 0.99f), (ItemPriceConfig.Instance.getPriceByIdAndUnit(11, "Money").price, IAPConfig.Instance.GetIAPByItemPriceId(1).money));
    }

    [Fact]
    public void MarketProductsAreFoundByPriceIdProductIdAndKind()
    {
        IAPConfig iaps = IAPConfig.Instance;
        Assert.Equal(35000, iaps.GetIAPByItemPriceId(3).gold);
        Assert.Null(iaps.GetIAPByItemPriceId(99));
        Assert.Equal(22, iaps.GetIAPByProductId("com.example.airstrike.fighter2").itemprice_id);
        // The product id lookup is case-sensitive: one capital letter is enough to miss.
        Assert.Null(iaps.GetIAPByProductId("com.example.airstrike.Fighter2"));
        // GetIAPByConsumable returns a table keyed by item price id, and this set lists the
        // products it is expected to return.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 11, 31, 32, 33, 34 }, iaps.GetIAPByConsumable(1).Keys.Cast<int>().OrderBy(i => i));
    }

    [Fact]
    public void RandomNicknamesAreDistinctAndOthersAvoidThem()
    {
        NicknameConfig names = NicknameConfig.Instance;
        Hashtable taken = names.getRandomNicknames(10);
        // The second draw is given the first draw's table so it avoids those entries.
        Hashtable others = names.getRandomOtherNicknames(taken, 14);

        Assert.Equal((10, 14), (taken.Count, others.Count));
        // The two draws together must cover ids 1 to 24 with no id repeated, so neither draw has
        // duplicates and they don't overlap.
        Assert.Equal(Enumerable.Range(1, 24), taken.Keys.Cast<int>().Concat(others.Keys.Cast<int>()).OrderBy(i => i));
        // The values in the table are the nickname texts for their ids.
        Assert.All(taken.Keys.Cast<int>(), i => Assert.Equal(names.GetNicknameInfo(i).name, taken[i]));
    }

    [Fact]
    public void NicknameIdsRoundTripThroughText()
    {
        NicknameConfig names = NicknameConfig.Instance;
        // Parsing and joining keep the order of the ids.
        Assert.Equal("3,11,7", names.ListToString(names.StringToList("3,11,7", ","), ","));
        Assert.Equal(new[] { 7 }, names.StringToList("7", ","));
        // An empty string gives an empty list, not a list with one entry.
        Assert.Empty(names.StringToList("", ","));
    }

    [Fact]
    public void UserPlanesAreKnownByNameAndAmmoHasRecommendations()
    {
        GameConfig config = GameConfig.Instance;
        Assert.True(config.isPlaneUserByName("Fighter7User0"));
        // The "(Clone)" suffix on an instantiated object's name must still match.
        Assert.True(config.isPlaneUserByName("Fighter12User0(Clone)"));
        Assert.False(config.isPlaneUserByName("Fighter3Enemy2"));
        // Ammo without a recommendation gives -1.
        Assert.Equal((10, 20, -1), (config.getAmmoRecommendNum("weapon_rocket"), config.getAmmoRecommendNum("weapon_rocket_A2"), config.getAmmoRecommendNum("weapon_gun")));
    }

    [Fact]
    public void NumbersAreTakenFromNamesByTheirRun()
    {
        // The second argument picks which run of digits to return: in "Fighter7User0" run 1 is 7
        // and run 2 is 0.
        Assert.Equal(7, FXUtils.extractNumberFromString("Fighter7User0", 1));
        Assert.Equal(0, FXUtils.extractNumberFromString("Fighter7User0", 2));
        Assert.Equal(12, FXUtils.extractNumberFromString("Fighter12Enemy", 1));
        // A name with no second run of digits gives -1.
        Assert.Equal(-1, FXUtils.extractNumberFromString("Fighter12Enemy", 2));
    }

    [Fact]
    public void EncodedTextDecodesBackAndHidesThePlainText()
    {
        // Non-ASCII letters check that encoding round-trips every character, not only ASCII.
        string text = "<UserData>Pilot Ærø 飞行员</UserData>";
        string encoded = FXUtils.Encrypt(text);

        Assert.DoesNotContain("UserData", encoded);
        Assert.Equal(text, FXUtils.Decrypt(encoded));
    }

    [Fact]
    public void SpecialCharactersAreRemovedFromNames()
    {
        // Space, hyphen, '#' and '!' are dropped, while letters, digits and the underscore stay.
        Assert.Equal("Ace_Pilot1", FXUtils.RemoveSpecialCharacters("Ace_Pilot -#1!"));
    }

    [Fact]
    public void TimeStampsCountSecondsFromTheEpochAndFromADate()
    {
        // A fixed UTC instant must give a fixed count of seconds since the Unix epoch.
        Assert.Equal(1412121600, FXUtils.GetTimeStampUtcNow(new DateTime(2014, 10, 1, 0, 0, 0, DateTimeKind.Utc)));
        string ago = DateTime.UtcNow.AddSeconds(-100).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        // The range 100 to 101 allows for the clock moving on one second between formatting the
        // string and computing the stamp.
        Assert.InRange(FXUtils.GetTimeStampUtcNowFrom(ago), 100, 101);
    }
}
