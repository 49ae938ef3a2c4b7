/*
 * Checks the fuel manager's timed refill. From a fuel level and the time the refill timer started,
 * FuelMgr.Update turns whole elapsed periods into fuel units. It carries the leftover seconds
 * forward by moving the start time, stops at the tank size and tops up missiles. The asserted
 * numbers imply a period of 300 seconds per unit and a tank of 5. Each test starts from user data
 * made in the constructor, and state must be set before Start and Update are called.
 */
using AirStrike;
using Xunit;

public class FuelTests : GameTest
{
    public FuelTests()
    {
        GameData.Instance.CreateUserData();
    }

    // The tank holds fuel, and the refill timer started seconds ago.
    private static void Refilling(int fuel, int seconds)
    {
        UserData.Instance.setUserFuel(fuel);
        UserData.Instance.last_start_auto_generate_fuel_time = FXUtils.GetTimeStampUtcNow() - seconds;
        // Start runs after the fuel and start time are set, so it sees them.
        Game.Instance.FuelMgr.Start();
    }

    private static int SecondsSinceStart => FXUtils.GetTimeStampUtcNow() - UserData.Instance.last_start_auto_generate_fuel_time;

    [Fact]
    public void EachRatioElapsedAddsAUnitAndTheLeftoverSecondsCount()
    {
        // 700 s is 2 whole periods plus 100 s, so fuel goes from 1 to 3, the start time moves so
        // 100 s have passed, and the countdown shows 300 - 100 = 200 s, which is 03:20 (or 03:19
        // if a second ticks over).
        Refilling(1, 2 * 300 + 100);
        Game.Instance.FuelMgr.Update();

        Assert.True(FuelMgr.isAutoGenerateFuel);
        Assert.InRange(SecondsSinceStart, 100, 101);
        Assert.Contains(Game.Instance.FuelMgr.getCountDown(), new[] { "03:20", "03:19" });
        // Reading the user data back shows that Update saved the new fuel.
        GameData.Instance.ReadUserData();
        Assert.Equal(3, UserData.Instance.getUserFuel());
    }

    [Fact]
    public void WithNoActiveTankTheRefillWaitsAndShowsNoCountdown()
    {
        Refilling(1, 700);
        // With the fuel tank item inactive, Update adds nothing and there is no countdown to show.
        UserData.Instance.DeactivateItem(GameConfig.Instance.init_fuel_tank_item_id);
        Game.Instance.FuelMgr.Update();

        Assert.Equal(1, UserData.Instance.getUserFuel());
        Assert.Null(Game.Instance.FuelMgr.getCountDown());
    }

    [Fact]
    public void RefillStopsAtTheTankSize()
    {
        // 1250 s would add 4 units, but 3 + 4 is capped at 5 and refill stops, while the start
        // time still keeps the 50 leftover seconds.
        Refilling(3, 4 * 300 + 50);
        Game.Instance.FuelMgr.Update();

        Assert.Equal(5, UserData.Instance.getUserFuel());
        Assert.False(FuelMgr.isAutoGenerateFuel);
        Assert.Null(Game.Instance.FuelMgr.getCountDown());
        Assert.InRange(SecondsSinceStart, 50, 51);
    }

    [Fact]
    public void ARefillTopsUpTheOwnedPlanesMissiles()
    {
        UserData user = UserData.Instance;
        user.addUserPlane(1);
        user.addUserPlane(2);
        user.subUserMissile(1, 9);
        user.subUserMissile(2, 4);
        // 310 s is one period, which is enough to trigger the missile top-up.
        Refilling(4, 310);
        Game.Instance.FuelMgr.Update();

        // Missile 1 is on planes 1 (4) and 2 (8): the larger launcher counts.
        Assert.Equal(8, user.getUserMissileNum(1));
        Assert.Equal(4, user.getUserMissileNum(2));
        // Missile 3 is on neither owned plane, so it stays at 0.
        Assert.Equal(0, user.getUserMissileNum(3));
    }

    [Fact]
    public void SpendingRestartsTheTimerOnlyWhenRefillHadStopped()
    {
        Game.Instance.FuelMgr.Start();
        // The first spend from a full tank restarts the timer at the current time.
        UserData.Instance.SubtractFuel(1);
        Assert.True(FuelMgr.isAutoGenerateFuel);
        Assert.InRange(SecondsSinceStart, 0, 1);

        UserData.Instance.last_start_auto_generate_fuel_time -= 200;
        // A spend while refill is already running leaves the start time alone, so the 200 s shift
        // stays.
        UserData.Instance.SubtractFuel(1);
        Assert.InRange(SecondsSinceStart, 200, 201);
    }

    [Fact]
    public void AFillUpStopsTheRefillSoTheNextSpendWaitsAWholeRatio()
    {
        Refilling(3, 7200);
        // Filling the tank stops the refill even though 7200 s had passed.
        UserData.Instance.fillUpTankMax();
        Game.Instance.FuelMgr.Update();
        Assert.Null(Game.Instance.FuelMgr.getCountDown());

        UserData.Instance.SubtractFuel(1);
        Game.Instance.FuelMgr.Update();
        // The spend restarts the timer from now, so the immediate Update adds nothing and fuel
        // stays at 5 - 1 = 4.
        Assert.Equal(4, UserData.Instance.getUserFuel());
    }
}
