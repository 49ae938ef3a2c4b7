/*
 * Scene-level battle tests. StartBattle builds the War scene by hand on top of a started game:
 * tagged spawners, a centre object, terrain and fighter prefabs, and a main camera with
 * FlightView. It then instantiates a HUD prefab whose children carry the names GameHud's fields
 * point at, and runs two frames. The tests drive the battle through taps, SendMessage and
 * Host.Frame with a time step, then read labels, sprites and the shared UserData and BattleData
 * singletons. Spawn and Down put up AI planes with nicknames drawn from each side's pool and shoot
 * them down, which moves the survival counts towards the win and lose endings the last tests
 * check.
 */
using System.Linq;
using System.Threading;
using AirStrike;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// The War scene over the menu (spawners, centre, terrains, fighters, main camera), then the
    /// HUD started with that plane, level and player mode, in touch control so Fire shows.
    /// </summary>
    internal static GameHud StartBattle(int plane, int level = 1, int mode = 1)
    {
        // Without a result prefab the battle's end would have no Win or Lose screen for the ending
        // tests to find.
        StartGame(ui => ui.gameResultPrefab = ResultTests.ResultPrefab());
        UserData.Instance.addUserPlane(plane);
        UserData.Instance.setSelectedLevel(level);
        UserData.Instance.setSelectedPlayerMode(mode);
        UserData.Instance.setJoystick(false);
        Tagged("SpawnerFriend", "Spawner").AddComponent<EnemySpawner>();
        Tagged("SpawnerEnemy", "Spawner").AddComponent<EnemySpawner>();
        Tagged("CenterObject", "CenterObject");
        // Four terrain prefabs, one per level. Only the third has a Map3 child, so the level 3
        // test can tell that terrains[2] was chosen.
        GameObject[] terrains = Enumerable.Range(1, 4).Select(i => Host.Prefab(new GameObject("Terrain"))).ToArray();
        Child(terrains[2], "Map3");
        Tagged("Terrains", "Terrains").AddComponent<Terrains>().terrains = terrains;
        Tagged("Fighters", "Fighters").AddComponent<Fighters>().fighters = Enumerable.Range(1, 4).Select(FighterPrefab).ToArray();
        GameObject camera = Tagged("MainCamera", "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<FlightView>();
        // The HUD is cloned from the prefab with no parent, and the clone's GameHud is what the
        // tests drive.
        GameHud hud = NGUITools.AddChild(null, HudPrefab()).GetComponent<GameHud>();
        // Both frames run before the HUD is returned; the tests then expect the fighter, the
        // labels and the spawner counts to be in place.
        Host.Frame();
        Host.Frame();
        return hud;
    }

    static GameObject Tagged(string name, string tag) => new GameObject(name) { tag = tag };

    /// <summary>
    /// A fighter prefab tagged Player that carries the player's plane, flight, weapon and damage
    /// components. It gets one WeaponLauncher child per equipment in the plane's config, named
    /// after the equipment, so tests can find weapon_rocket and weapon_gun. Indicator is never
    /// added directly: one of the components above must bring it through RequireComponent, or
    /// GetComponent returns null and the cockpit assignment fails.
    /// </summary>
    static GameObject FighterPrefab(int plane)
    {
        GameObject fighter = Host.Prefab(Tagged("Fighter" + plane, "Player"));
        fighter.AddComponent<Plane_Player>();
        fighter.AddComponent<FlightSystem>();
        fighter.AddComponent<WeaponController>();
        fighter.AddComponent<DamageManager>();
        fighter.GetComponent<Indicator>().CockpitCamera = new[] { Child(fighter, "Cockpit").AddComponent<Camera>() };
        foreach (Equipment equipment in PlaneConfig.Instance.GetPlaneInfo(plane).equipment_list)
        {
            Child(fighter, equipment.name).AddComponent<WeaponLauncher>();
        }
        return fighter;
    }

    /// <summary>
    /// Builds the HUD by hand under the screen's Camera child. Each GameHud field is wired to a
    /// child with the name GameHud looks for. Every button shares the single tap callback, so
    /// GameHud must tell buttons apart itself.
    /// </summary>
    static GameObject HudPrefab()
    {
        GameObject root = ScreenPrefab("GameHud", false);
        GameHud hud = root.AddComponent<GameHud>();
        GameObject cam = Find(root, "Camera");
        EventDelegate.Callback tap = hud.ButtonMessage;
        (hud.killed, hud.score, hud.hp) = (Labelled(cam, "Killed"), Labelled(cam, "Score"), Labelled(cam, "HP"));
        hud.blue_red = Labelled(cam, "BlueRed", "Blue", "Red");
        hud.plane_status = Child(cam, "PlaneStatus");
        Sprite(hud.plane_status, "Plane");
        hud.weapon_box = Child(cam, "WeaponBox");
        // The weapon row is a prefab that GameHud clones once per weapon under weapon_box, which
        // is how the rows Bullet_1, Missile_2 and Missile_1 appear.
        GameObject row = hud.hud_weapon_bar = Host.Prefab(new GameObject("HudWeaponBar"));
        HudWeaponBar bar = row.AddComponent<HudWeaponBar>();
        // A tap on a row reaches that row's HudWeaponBar, which selects its weapon; tapping
        // Missile_1 sets WeaponIndex to 2.
        EventDelegate.Add(row.AddComponent<UIButton>().onClick, bar.ButtonMessage);
        (bar.num, bar.total, bar.missile, bar.progress) = (Label(row, "Num"), Label(row, "Total"), Label(row, "Missile"), Label(row, "Progress"));
        bar.selected_box = Sprite(row, "SelectedBox");
        hud.status_scrollview = Child(cam, "StatusScrollView");
        Grid(hud.status_scrollview, "Grid");
        // The kill-feed entries that the feed test reads from the scroll view's Grid are UILabels.
        hud.death_info_label = Host.Prefab(new GameObject("DeathInfo"));
        hud.death_info_label.AddComponent<UILabel>();
        hud.warning = Label(cam, "Warning");
        // Starting disabled lets the warning tests take an enabled tween as proof that the warning
        // was shown.
        hud.warning.AddComponent<TweenAlpha>().enabled = false;
        hud.simple_control = Button(cam, "SimpleControl", tap, "Label");
        hud.gyroscope = Button(cam, "Gyroscope", tap, "Label");
        hud.switch_view = Button(cam, "SwitchView", tap);
        Button(cam, "Pause", tap);
        hud.fire_touch = Button(cam, "FireTouch", tap);
        // Holding FireTouch runs LongTouchFire through LongTouch's press listeners, alongside the
        // plain tap handled by ButtonMessage.
        EventDelegate.Add(hud.fire_touch.AddComponent<LongTouch>().onPressListeners, hud.LongTouchFire);
        hud.crash_panel = Child(cam, "CrashPanel");
        // Three seconds, then onCountDownFinished. The respawn test sees 2 after one second and
        // the panel gone after three.
        CountDown countdown = Label(Child(hud.crash_panel, "Notice"), "CountDown").AddComponent<CountDown>();
        countdown.countDownTime = 3;
        EventDelegate.Add(countdown.onFinished, hud.onCountDownFinished);
        hud.crash_weapon_grid = Grid(hud.crash_panel, "CrashWeaponGrid");
        Button(hud.crash_panel, "Continue", tap);
        hud.pause_panel = Child(cam, "PausePanel");
        hud.pause_weapon_grid = Grid(hud.pause_panel, "PauseWeaponGrid");
        Button(hud.pause_panel, "PauseContinue", tap);
        Button(hud.pause_panel, "Escape", tap);
        hud.weapon_bar_prefab = WeaponBarPrefab();
        hud.radar = Child(cam, "Radar");
        UISprite map = Sprite(hud.radar, "Map").GetComponent<UISprite>();
        (map.width, map.height) = (200, 200);
        Sprite(map.gameObject, "Flag");
        return root;
    }

    /// <summary>An object with a label child for each name, or one named "Label".</summary>
    static GameObject Labelled(GameObject parent, string name, params string[] labels)
    {
        GameObject go = Child(parent, name);
        foreach (string label in labels.DefaultIfEmpty("Label"))
        {
            Label(go, label);
        }
        return go;
    }

    internal static GameObject Grid(GameObject parent, string name)
    {
        GameObject grid = Child(parent, name);
        grid.AddComponent<UIGrid>();
        return grid;
    }

    /// <summary>An AI plane the spawner puts up for that side, with a nickname from its pool (0 is the player's).</summary>
    static DamageManager Spawn(string tag, int plane)
    {
        int id;
        do
        {
            id = BattleData.Instance.GetAndRemoveRandomNickname(tag);
        } while (id == 0);
        GameObject go = Tagged("Fighter" + plane + tag + id, tag);
        go.AddComponent<EnemyDead>();
        return go.AddComponent<DamageManager>();
    }

    /// <summary>
    /// Enemies fall with the player's fighter as killer, which counts as the player's kill; friends
    /// fall with no killer. 999 is well above the 60 HP the player's plane starts with.
    /// </summary>
    static void Down(GameHud hud, int enemies, int friends)
    {
        for (int i = 0; i < enemies; i++)
        {
            Spawn("Enemy", 3).ApplyDamage(999, hud.fighter);
        }
        for (int i = 0; i < friends; i++)
        {
            Spawn("Player", 2).ApplyDamage(999, null);
        }
    }

    static WeaponLauncher Launcher(GameHud hud, string name) => hud.fighter.transform.Find(name).GetComponent<WeaponLauncher>();

    static string Shown(GameObject go) => go.GetComponent<UILabel>().text;

    static float Alpha(GameObject row) => Find(row, "SelectedBox").GetComponent<UISprite>().alpha;

    [Fact]
    public void HudSetsUpTheBattleFromThePlayerModeAndLevel()
    {
        GameHud hud = StartBattle(1, level: 3, mode: 2);

        EnemySpawner ours = hud.spawner_friend.GetComponent<EnemySpawner>(), theirs = hud.spawner_enemy.GetComponent<EnemySpawner>();
        Assert.Equal((5, 12, 6, 12), (ours.enemyCount, ours.totalEnemyCount, theirs.enemyCount, theirs.totalEnemyCount));
        BattleInfo bi = BattleData.Instance.getCurrentBattleInfo();
        string[] friends = bi.friend_nickname_ids.Split(','), enemies = bi.enemy_nickname_ids.Split(',');
        Assert.Equal((6, 6, 0, true), (friends.Length, enemies.Length, friends.Intersect(enemies).Count(), friends.Contains("0")));
        // Level 3 picks the third terrain, the only one with a Map3 child.
        Assert.NotNull(Find(hud.terrain, "Map3"));
        // The name encodes plane 1 and nickname 0, the player's.
        Assert.Equal(("Fighter1User0", 60), (hud.fighter.name, hud.fighter.GetComponent<DamageManager>().HP));
        Assert.Equal(("0", "0", "60"), (Text(hud.killed, "Label"), Text(hud.score, "Label"), Text(hud.hp, "Label")));
        Assert.Equal(("12", "12"), (Text(hud.blue_red, "Blue"), Text(hud.blue_red, "Red")));
        Assert.Equal("plane_1_status", Find(hud.plane_status, "Plane").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void WeaponRowsShowThePlanesWeaponsAndATapSelectsOne()
    {
        GameHud hud = StartBattle(2);
        GameObject box = hud.weapon_box;
        GameObject lance = Find(box, "Missile_2");

        // For plane 2 the rows come out as the gun, then Missile_2, then Missile_1. The gun's
        // total shows ∞, and Missile_2 starts selected (alpha 1) until the tap moves the
        // selection.
        Assert.Equal(new[] { "Bullet_1", "Missile_2", "Missile_1" }, box.GetComponentsInChildren<HudWeaponBar>().Select(b => b.name));
        Assert.Equal(("Gun 01:", "20mm Cannon", "[∞]"), (Text(box, "Num"), Text(box, "Missile"), Text(box, "Total")));
        Assert.Equal(("Missile 02:", "Lance X4", "[4]"), (Text(lance, "Num"), Text(lance, "Missile"), Text(lance, "Total")));
        Assert.Equal(1f, Alpha(lance));

        Tap(box, "Missile_1");
        Assert.Equal((0f, 1f, 2), (Alpha(lance), Alpha(Find(box, "Missile_1")), hud.fighter.GetComponent<WeaponController>().WeaponIndex));
    }

    [Fact]
    public void FireShootsTheMissileOnceAndHeldFireOrTheFireEventOnlyTheGun()
    {
        GameHud hud = StartBattle(1);
        WeaponLauncher rocket = Launcher(hud, "weapon_rocket");
        GameObject row = Find(hud.weapon_box, "Missile_1");

        // One tap with the missile row selected fires one rocket and takes one from both the
        // launcher's ammo and the stored count, leaving 3 of each.
        Tap(hud.gameObject, "FireTouch");
        Assert.Equal((1, 3, 3), (rocket.Shots, rocket.Ammo, UserData.Instance.getUserMissileNum(1)));
        Assert.Equal(("Dart X3", "[3]"), (Text(row, "Missile"), Text(row, "Total")));

        // Neither the held press nor a fire event with true launches another rocket while the
        // missile row is selected. After the gun row is selected, the same event leaves the gun at
        // 2 shots after a frame.
        hud.fire_touch.SendMessage("OnPress", true);
        Game.Instance.EventMgr.SendEvent(new OnWeaponFireEvent(true));
        Host.Frame();
        Assert.Equal(1, rocket.Shots);
        Tap(hud.weapon_box, "Bullet_1");
        Game.Instance.EventMgr.SendEvent(new OnWeaponFireEvent(true));
        Host.Frame();
        Assert.Equal(2, Launcher(hud, "weapon_gun").Shots);
    }

    [Fact]
    public void WithoutMissilesTheRowShowsNoneAndFireWarns()
    {
        UserData.Instance.addUserPlane(1);
        // Subtracting 4 before the battle leaves plane 1 with no stored missiles, so the row
        // starts at X0 and [0] and the first Fire warns.
        UserData.Instance.subUserMissile(1, 4);
        GameHud hud = StartBattle(1);

        Tap(hud.gameObject, "FireTouch");

        GameObject row = Find(hud.weapon_box, "Missile_1");
        Assert.Equal(("Dart X0", "[0]"), (Text(row, "Missile"), Text(row, "Total")));
        Assert.Equal(("No missiles left", true), (Shown(hud.warning), hud.warning.GetComponent<TweenAlpha>().enabled));
    }

    [Fact]
    public void ChoosingAnEmptiedMissileWarns()
    {
        GameHud hud = StartBattle(1);
        // Emptied after the battle has started. The gun is selected first so that the tap on
        // Missile_1 is a fresh selection, which is what raises the warning.
        UserData.Instance.subUserMissile(1, 4);
        Tap(hud.weapon_box, "Bullet_1");

        Tap(hud.weapon_box, "Missile_1");

        Assert.Equal(("No missiles left", true), (Shown(hud.warning), hud.warning.GetComponent<TweenAlpha>().enabled));
    }

    [Fact]
    public void EmptiedRackReloadsShowingTheRemainingPercentAndRefusesFireMeanwhile()
    {
        GameHud hud = StartBattle(1);
        // With 5 missiles stored, five taps fire only four: the rack then starts reloading and the
        // fifth tap is refused with a warning. After two quarter-second frames the label shows the
        // share still to go, 75%. Three more frames finish the reload, hide the label and let Fire
        // through again.
        UserData.Instance.addUserMissile(1, 1);
        WeaponLauncher rocket = Launcher(hud, "weapon_rocket");
        GameObject progress = Find(Find(hud.weapon_box, "Missile_1"), "Progress");

        for (int i = 0; i < 5; i++)
        {
            Tap(hud.gameObject, "FireTouch");
        }
        Assert.Equal((4, "Missile reloading"), (rocket.Shots, Shown(hud.warning)));
        Host.Frame(0.25f);
        Host.Frame(0.25f);
        Assert.Equal((true, "75%"), (progress.activeSelf, Shown(progress)));
        for (int i = 0; i < 3; i++)
        {
            Host.Frame(0.25f);
        }
        Assert.False(progress.activeSelf);
        Tap(hud.gameObject, "FireTouch");
        Assert.Equal(5, rocket.Shots);
    }

    [Fact]
    public void PauseStopsTimeUntilContinueAndEscapeLeavesForTheMenuWithAnAd()
    {
        GameHud hud = StartBattle(2);
        // Counted beforehand so that Escape's single interstitial request can be measured against
        // it.
        int ads = AdManager.InterstitialRequests;

        Tap(hud.gameObject, "Pause");
        Assert.Equal((0f, true), (Time.timeScale, hud.pause_panel.activeSelf));
        // For plane 2, the pause grid lists the missiles in row order, Lance then Dart, without
        // the gun.
        Assert.Equal(new[] { "Lance", "Dart" }, hud.pause_weapon_grid.GetComponentsInChildren<WeaponBar>().Select(b => Shown(b.missile)));
        Tap(hud.gameObject, "PauseContinue");
        Assert.Equal((1f, false), (Time.timeScale, hud.pause_panel.activeSelf));

        Tap(hud.gameObject, "Pause");
        Tap(hud.gameObject, "Escape");
        Assert.True(UIManager.UIManagerScript == null);
        Assert.Equal(("Menu", 1f, ads + 1), (Application.loadedLevelName, Time.timeScale, AdManager.InterstitialRequests));
    }

    [Fact]
    public void ControlButtonsToggleTheirFlagsAndSwitchViewTurnsToTheCockpit()
    {
        GameHud hud = StartBattle(1);
        PlayerController pc = hud.fighter.GetComponent<PlayerController>();

        // Each tap flips one flag. SimpleControl starts on and goes off, and Gyroscope turns
        // Acceleration on. The sprite names mark the state: other_light for on, other_normal for
        // off, as the respawn test confirms the other way round.
        Tap(hud.gameObject, "SimpleControl");
        Tap(hud.gameObject, "Gyroscope");
        Tap(hud.gameObject, "SwitchView");

        Assert.Equal((false, true), (pc.SimpleControl, pc.Acceleration));
        Assert.Equal(("other_normal", "other_light"), (hud.simple_control.GetComponent<UIButton>().normalSprite, hud.gyroscope.GetComponent<UIButton>().normalSprite));
        // SwitchView disables the main camera, leaving the cockpit camera that FighterPrefab gave
        // the plane.
        Assert.False(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled);
    }

    [Fact]
    public void EnemyDeathsCountInTheLabelsAndTheNewestFirstFeedAndReturnTheNicknames()
    {
        GameHud hud = StartBattle(1);
        BattleInfo bi = BattleData.Instance.getCurrentBattleInfo();
        // Two enemies: one shot by the player and one that crashes with no killer.
        DamageManager shot = Spawn("Enemy", 3), crashed = Spawn("Enemy", 4);
        string pool = bi.enemy_nickname_ids, name = shot.name;

        shot.ApplyDamage(999, hud.fighter);
        // the feed is ordered by each death's time stamp in milliseconds
        Thread.Sleep(5);
        crashed.ApplyDamage(999, null);

        BattleRecordInfo record = bi.battle_record_list[0];
        Assert.Equal(("Fighter1User0", "Player", name, "Enemy"), (record.killer_name, record.killer_tag, record.death_name, record.death_tag));
        // Both ids go back to the end of the pool in death order.
        Assert.Equal(pool + "," + name.Split("Enemy")[1] + "," + crashed.name.Split("Enemy")[1], bi.enemy_nickname_ids);
        // Level 1, mode 1 starts each side at 10, so two enemy deaths leave Red at 8 while Blue
        // stays 10. The single kill gives a score of 10.
        Assert.Equal(("1", "10", "10", "8"), (Text(hud.killed, "Label"), Text(hud.score, "Label"), Text(hud.blue_red, "Blue"), Text(hud.blue_red, "Red")));
        // Newest first: the crash (plane 4, shown as Saber, with no killer) sits above the kill.
        // In the kill, the player's CODE name on Kestrel (plane 1) downs a Vortex (plane 3).
        string[] feed = Find(hud.status_scrollview, "Grid").GetComponent<UIGrid>().GetChildList().Select(t => Shown(t.gameObject)).ToArray();
        Assert.Equal(2, feed.Length);
        Assert.Matches(@"^\[F68371\][A-Za-z ]+\[-\] \[Saber\] CRASH $", feed[0]);
        Assert.Matches(@"^\[47B5F8\]CODE\d+\[-\] \[Kestrel\] \[47B5F8\]KILL\[-\] \[F68371\][A-Za-z ]+\[-\] \[Vortex\]$", feed[1]);
    }

    [Fact]
    public void PlayerPlaneIsShotOnlyWithTenPlanesLeftAndRespawnsAfterTheCountdown()
    {
        GameHud hud = StartBattle(1);
        GameObject first = hud.fighter;
        DamageManager plane = first.GetComponent<DamageManager>();

        // Sides start at 10. Nine enemy losses leave 10 friends and 1 enemy, 11 planes, so the 25
        // damage is ignored. One friend loss brings the total to 10, so the next 25 lands: 60 down
        // to 35.
        Down(hud, 9, 0);
        plane.ApplyDamage(25, null);
        Assert.Equal((60, "60"), (plane.HP, Text(hud.hp, "Label")));
        Down(hud, 0, 1);
        plane.ApplyDamage(25, null);
        Assert.Equal((35, "35"), (plane.HP, Text(hud.hp, "Label")));

        // The last 35 HP fall to an enemy, which becomes the record's killer. One second later the
        // crash panel counts 2, and three seconds later the old fighter is destroyed and a fresh
        // Fighter1User0 stands at 60 HP.
        plane.ApplyDamage(35, Spawn("Enemy", 3).gameObject);
        Assert.Equal("Enemy", BattleData.Instance.getCurrentBattleInfo().battle_record_list.Last().killer_tag);
        Host.Frame(1);
        Assert.Equal((true, "2", "[4]"), (hud.crash_panel.activeSelf, Text(hud.crash_panel, "CountDown"), Text(hud.crash_weapon_grid, "Total")));
        Host.Frame(1);
        Host.Frame(1);
        Assert.Equal((false, true, false), (hud.crash_panel.activeSelf, first == null, hud.fighter == null));
        Assert.Equal(("Fighter1User0", "60"), (hud.fighter.name, Text(hud.hp, "Label")));
    }

    [Fact]
    public void ARespawnedPlanesControlButtonsShowItsSettings()
    {
        // Simple control is saved as on. The taps switch it off and gyroscope on, yet the
        // respawned plane shows simple on and gyro off, matching the saved settings rather than
        // the toggled buttons.
        UserData.Instance.setSimpleControl(true);
        GameHud hud = StartBattle(1);
        Tap(hud.gameObject, "SimpleControl");
        Tap(hud.gameObject, "Gyroscope");

        // Nine enemies and one friend down leave 1 + 9 = 10 planes, so the 999 damage lands.
        // Continue respawns the plane before the countdown ends.
        Down(hud, 9, 1);
        hud.fighter.GetComponent<DamageManager>().ApplyDamage(999, null);
        Host.Frame(1);
        Tap(hud.crash_panel, "Continue");

        PlayerController pc = hud.fighter.GetComponent<PlayerController>();
        Assert.Equal((true, false), (pc.SimpleControl, pc.Acceleration));
        Assert.Equal(("other_light", "other_normal"), (hud.simple_control.GetComponent<UIButton>().normalSprite, hud.gyroscope.GetComponent<UIButton>().normalSprite));
    }

    [Fact]
    public void LastEnemyDownShowsTheWinResultAfterTheDelayAndKeepsTheBattle()
    {
        GameHud hud = StartBattle(1);

        // All ten level-1 enemies go down. The state during the battle reads Menu and still does
        // after 1.5 s, but Result is showing by 2.5 s plus a frame, so the delay falls between the
        // two. The finished battle is saved, and ReadBattleData reads it back from storage.
        Down(hud, 10, 0);
        Host.Frame(1.5f);
        Assert.Equal(State.Menu, GameManager.current_state.state);
        Host.Frame(1);
        Host.Frame();

        Assert.Equal((State.Result, true), (GameManager.current_state.state, Find(Top(), "Win").activeSelf));
        GameData.Instance.ReadBattleData();
        BattleInfo kept = Assert.Single(BattleData.Instance.battle_history_list);
        Assert.Equal((1, 10, 0), (kept.plane_id, kept.kills, kept.enemy_survival));
    }

    [Fact]
    public void LastFriendDownShowsTheLoseResult()
    {
        GameHud hud = StartBattle(1);
        // 9 enemies plus 1 friend make 10 planes, so the player's plane can be shot, and its loss
        // takes friends to 0.
        Down(hud, 1, 9);

        hud.fighter.GetComponent<DamageManager>().ApplyDamage(999, null);
        Host.Frame(2);
        Host.Frame();

        Assert.Equal((State.Result, true), (GameManager.current_state.state, Find(Top(), "Lose").activeSelf));
    }

    [Fact]
    public void RadarFlagFollowsTheCentreAndHidesOutOfRange()
    {
        GameHud hud = StartBattle(1);
        GameObject centre = GameObject.FindGameObjectWithTag("CenterObject");
        GameObject flag = Find(hud.radar, "Flag");

        // At 4000 units ahead the flag sits at y 80 on the 200-wide map. At 6000 units it falls
        // outside the radar's range and is hidden.
        centre.transform.position = new Vector3(0, 0, 4000);
        Host.Frame();
        Assert.True(flag.activeSelf);
        Assert.Equal(80f, flag.transform.localPosition.y, 3);

        centre.transform.position = new Vector3(0, 0, 6000);
        Host.Frame();
        Assert.False(flag.activeSelf);
    }

    [Fact]
    public void CountDownShowsWholeSecondsAndFinishesWhilePaused()
    {
        GameObject label = Label(new GameObject("Notice"), "CountDown");
        CountDown countdown = label.AddComponent<CountDown>();
        // The countdown goes on while timeScale is 0, so it runs on real time and shows whole
        // seconds left, rounded down. After 1 s, 1.5 s remain and it shows 1. After 2 s it shows 0
        // with 0.5 s left. onFinished fires once, only after the time has run out.
        countdown.countDownTime = 2.5f;
        int finished = 0;
        EventDelegate.Add(countdown.onFinished, () => finished++);
        Time.timeScale = 0;

        Host.Frame(1);
        Assert.Equal(("1", 0), (Shown(label), finished));
        Host.Frame(1);
        Assert.Equal(("0", 0), (Shown(label), finished));
        Host.Frame(1);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void LongTouchRunsItsListenersEachIntervalOfRealTimeWhilePressed()
    {
        GameObject button = new GameObject("FireTouch");
        LongTouch touch = button.AddComponent<LongTouch>();
        // Time is frozen, so only real time counts. Six 0.25 s frames make 1.5 s, which holds two
        // whole 0.6 s intervals, giving two runs. The release then runs the not-pressed listeners
        // once.
        touch.interval = 0.6f;
        int pressed = 0, other = 0;
        EventDelegate.Add(touch.onPressListeners, () => pressed++);
        EventDelegate.Add(touch.onNotPressListeners, () => other++);
        Time.timeScale = 0;

        button.SendMessage("OnPress", true);
        for (int i = 0; i < 6; i++)
        {
            Host.Frame(0.25f);
        }
        Assert.Equal((2, 0), (pressed, other));

        button.SendMessage("OnPress", false);
        Host.Frame(1);
        Assert.Equal((2, 1), (pressed, other));
    }

    [Fact]
    public void PlayerPlaneBringsItsPartsAndAddsItsCockpitCamerasToTheView()
    {
        // Adding Plane_Player alone has to bring PlayerController, RadarSystem, PlayerDead and the
        // Indicator used on the next line. After one frame, the view lists the main camera and
        // then the cockpit camera. Plane_AI likewise brings AIController.
        FlightView view = new GameObject("MainCamera").AddComponent<FlightView>();
        GameObject plane = new GameObject("Plane");
        plane.AddComponent<Plane_Player>();
        Camera cockpit = Child(plane, "Cockpit").AddComponent<Camera>();
        plane.GetComponent<Indicator>().CockpitCamera = new[] { cockpit };

        Host.Frame();

        Assert.All(new Component[] { plane.GetComponent<PlayerController>(), plane.GetComponent<RadarSystem>(), plane.GetComponent<PlayerDead>() }, Assert.NotNull);
        Assert.Equal(new[] { view.gameObject, cockpit.gameObject }, view.Cameras);
        Assert.NotNull(new GameObject("AI").AddComponent<Plane_AI>().GetComponent<AIController>());
    }

    [Fact]
    public void BordPinsToTheBottomCornersEightUnitsBeforeTheMainCamera()
    {
        // Type 1 pins to the bottom-left screen corner and type 2 to the bottom-right, each 8
        // units in front of the camera through ScreenToWorldPoint, whatever the camera's position.
        Camera cam = Tagged("MainCamera", "MainCamera").AddComponent<Camera>();
        cam.transform.position = new Vector3(5, 10, -20);
        bord left = new GameObject("Left").AddComponent<bord>();
        bord right = new GameObject("Right").AddComponent<bord>();
        (left.type, right.type) = (1, 2);

        Host.Frame();

        Assert.Equal(cam.ScreenToWorldPoint(new Vector3(0, 0, 8)), left.transform.position);
        Assert.Equal(cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 8)), right.transform.position);
    }
}
