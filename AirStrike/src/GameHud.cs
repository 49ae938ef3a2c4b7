/*
 * Runs the in-battle HUD for a skirmish. Start reads the player's selected plane, level and player
 * mode, sets up the spawners, spawns the terrain and the player's fighter, and stores a fresh
 * BattleInfo that the label refreshes and event handlers later fetch from BattleData. After that
 * the class reacts to events from the game's event manager (damage, deaths, weapon selection,
 * missile and ammo changes, reloads, fire requests) and to NGUI button clicks routed through
 * ButtonMessage, and it redraws the labels, the weapon box and the kill feed. The static
 * selected-weapon pair is the state that Fire, OnSelectWeapon and RefreshWeaponBox share. A player
 * death opens the crash panel, whose Continue respawns the fighter, and win or lose results are
 * scheduled with Invoke after a configured delay.
 */
using UnityEngine;
using System;
using System.Collections;
using AirStrike;
using System.Collections.Generic;

public class GameHud : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the user's selected plane. It is also used to build the status sprite name
    /// "plane_&lt;id&gt;_status", the fighter prefab index (id - 1) and the fighter's object name.
    /// </summary>
    public static int current_show_plane_id;
    public PlaneInfo current_show_plane_info;

    /// <summary>
    /// Together with selected_weapon_type, this identifies the equipment that Fire launches. Start
    /// resets it to 0, RefreshWeaponBox then picks the first missile if nothing is selected, and
    /// OnSelectWeapon overwrites it.
    /// </summary>
    public static int selected_weapon_id;
    public static string selected_weapon_type;

    public static int current_level_id;
    public static int current_player_mode_id;

    public GameObject killed;
    public GameObject score;
    public GameObject hp;
    public GameObject blue_red;
    public GameObject plane_status;
    public GameObject weapon_box;
    public GameObject hud_weapon_bar;
    public GameObject status_scrollview;
    public GameObject death_info_label;
    public GameObject warning;
    public GameObject simple_control;
    public GameObject gyroscope;
    public GameObject switch_view;
    public GameObject crash_panel;
    public GameObject pause_panel;

    /// <summary>
    /// If these are left unassigned, Start fills them from objects tagged "Spawner" whose names
    /// contain "Friend" or "Enemy".
    /// </summary>
    public GameObject spawner_friend;
    public GameObject spawner_enemy;
    public GameObject radar;
    /// <summary>
    /// Read from the radar Map sprite in Start. Half of each value bounds the area in which the
    /// radar marker stays visible.
    /// </summary>
    private float radar_width;
    private float radar_height;
    public GameObject fighter;
    public GameObject fighters;
    public GameObject terrain;
    public GameObject terrains;

    public GameObject crash_weapon_grid;
    public GameObject pause_weapon_grid;
    /// <summary>
    /// Points at the crash grid or the pause grid, depending on which panel is active when
    /// RefreshWeapon runs.
    /// </summary>
    private GameObject weapon_grid;
    public GameObject weapon_bar_prefab;
    public GameObject fire_touch;

    private UISprite radar_flag;
    private UISprite radar_map;//网格
    private float mapScale;//radar_width/terrain width

    /// <summary>
    /// The object that the radar marker tracks, measured relative to the player's fighter.
    /// </summary>
    public GameObject center_object;
    /// <summary>
    /// Maps a weapon name to the last OPState received in a reload event. Fire refuses a missile
    /// whose entry is DEACTIVATE, and a name with no entry can fire.
    /// </summary>
    private Hashtable weapon_ht;

    // Use this for initialization
    void Start()
    {
        // Pause sets timeScale to 0, so the scene resets it here to make the battle start running
        // at normal speed.
        Time.timeScale = 1;
        // A camera with a higher depth renders after cameras with a lower depth, so the HUD draws
        // over the flight view.
        transform.Find("Camera").GetComponent<Camera>().depth = 5;

        radar_map = radar.transform.FindChild("Map").GetComponent<UISprite>();
        radar_flag = radar.transform.FindChild("Map").FindChild("Flag").GetComponent<UISprite>();
        radar_width = radar_map.GetComponent<UISprite>().width;
        radar_height = radar_map.GetComponent<UISprite>().height;

        // Example: a Map sprite 200 px wide gives mapScale 0.02, so a center object 5000 units to
        // the fighter's side lands 100 px from the middle, at the edge of the map.
        mapScale = radar_width / 10000;
        // Each handler registered here is removed again in OnDestroy, so the two lists must be
        // kept in step.
        Game.Instance.EventMgr.RegisterHandler("select_weapon_event", OnSelectWeapon);
        Game.Instance.EventMgr.RegisterHandler("change_missile_event", OnChangeMissile);
        Game.Instance.EventMgr.RegisterHandler("plane_damage_event", OnPlaneDamage);
        Game.Instance.EventMgr.RegisterHandler("plane_dead_event", OnPlaneDead);
        Game.Instance.EventMgr.RegisterHandler("reload_missile_event", OnReloadMissile);
        Game.Instance.EventMgr.RegisterHandler("change_ammo_event", OnChangeAmmo);
        Game.Instance.EventMgr.RegisterHandler("weapon_fire_event", OnWeaponFire);

        weapon_ht = new Hashtable();

        // These fields are static and outlive the scene. Resetting them to 0 and empty gives
        // RefreshWeaponBox the "nothing selected" state it checks for before choosing a default
        // missile.
        selected_weapon_id = 0;
        selected_weapon_type = string.Empty;

        current_show_plane_id = UserData.Instance.getSelectedPlaneId();
        current_show_plane_info = PlaneConfig.Instance.GetPlaneInfo(current_show_plane_id);
        current_level_id = UserData.Instance.getSelectedLevel();
        current_player_mode_id = UserData.Instance.getSelectedPlayerMode();

        LevelInfo currentLevelInfo = LevelConfig.Instance.GetLevelInfo(current_level_id);
        // The first tagged spawner whose name contains each word is used, and spawners already
        // assigned are kept. Both spawners must exist, because the lines below and
        // InitFighterAndCamera dereference them.
        GameObject[] spawners = GameObject.FindGameObjectsWithTag("Spawner");
        for (int i = 0; i < spawners.Length; i++)
        {
            if (spawner_enemy == null && spawners[i].name.Contains("Enemy"))
            {
                spawner_enemy = spawners[i];
            }
            if (spawner_friend == null && spawners[i].name.Contains("Friend"))
            {
                spawner_friend = spawners[i];
            }
        }
        // The friendly spawner gets one fewer plane than the mode's player count, which matches
        // the nickname set built below: num - 1 random friend names plus the pilot's name. For a
        // mode of 4, that gives 3 friendly AI planes and 4 enemies.
        spawner_friend.GetComponent<EnemySpawner>().enemyCount = GameConfig.Instance.getPlayerModeNum(current_player_mode_id) - 1;
        spawner_enemy.GetComponent<EnemySpawner>().enemyCount = GameConfig.Instance.getPlayerModeNum(current_player_mode_id);
        spawner_friend.GetComponent<EnemySpawner>().totalEnemyCount = currentLevelInfo.friend_num;
        spawner_enemy.GetComponent<EnemySpawner>().totalEnemyCount = currentLevelInfo.enemy_num;

        if (center_object == null)
        {
            center_object = GameObject.FindGameObjectWithTag("CenterObject");
        }

        // Both helpers need current_level_id and current_show_plane_id, so they run after those
        // are set. The fighter's placement also needs both spawners resolved above.
        InitTerrainAndSkybox();
        InitFighterAndCamera();

        // Both panels start hidden. RefreshWeapon later chooses its grid by checking which panel
        // is active.
        HideCrashPanel();
        HidePausePanel();

        // The survival counters start at the level's totals and hp starts at the plane's defense.
        // OnPlaneDead and OnPlaneDamage change these values, and the Refresh methods display them.
        BattleInfo bi = new BattleInfo();

        // One `now` value is passed to both timestamp helpers, so the second stamp and the
        // millisecond stamp describe the same instant.
        DateTime now = DateTime.UtcNow;
        bi.battle_timestamp = FXUtils.GetTimeStampUtcNow(now);
        bi.battle_datetime = FXUtils.GetMillisecondsTimeStampUtcNow(now);
        bi.battle_type = BattleType.Skirmish;
        bi.enemy_survival = currentLevelInfo.enemy_num;
        bi.friend_survival = currentLevelInfo.friend_num;
        bi.kills = 0;
        bi.score = 0;
        bi.duration = 0;
        bi.hp = current_show_plane_info.defense;
        bi.level_id = current_level_id;
        bi.player_mode_id = current_player_mode_id;
        bi.plane_id = current_show_plane_id;
        bi.battle_status = BattleStatus.Init;

        bi.battle_record_list = new List<BattleRecordInfo>();

        // The pilot's name is stored under key 0, so the random friend set must not already use
        // key 0, or Hashtable.Add throws. The completed friend table is passed to the enemy draw.
        Hashtable friend_nicknames = NicknameConfig.Instance.getRandomNicknames(GameConfig.Instance.getPlayerModeNum(current_player_mode_id) - 1);
        friend_nicknames.Add(0, UserData.Instance.getPilotName());
        Hashtable enemy_nicknames = NicknameConfig.Instance.getRandomOtherNicknames(friend_nicknames, GameConfig.Instance.getPlayerModeNum(current_player_mode_id));

        // Only the keys are stored, joined with ",". The origin copies keep the starting lists
        // alongside the working ones.
        bi.friend_nickname_ids = NicknameConfig.Instance.HashtableKeyToString(friend_nicknames, ",");
        bi.enemy_nickname_ids = NicknameConfig.Instance.HashtableKeyToString(enemy_nicknames, ",");

        bi.origin_friend_nickname_ids = bi.friend_nickname_ids;
        bi.origin_enemy_nickname_ids = bi.enemy_nickname_ids;

        BattleData.Instance.setCurrentBattleInfo(bi);

        // Refresh runs only after setCurrentBattleInfo, because every label refresh reads the
        // stored BattleInfo.
        Refresh();
    }

    void Update()
    {
        // Runs every frame, so the radar marker follows the fighter's position and heading.
        RefreshRadar();
    }

    void OnDestroy()
    {
        // Mirrors the registrations in Start, so the event manager holds no handlers on a
        // destroyed HUD.
        Game.Instance.EventMgr.UnRegisterHandler("select_weapon_event", OnSelectWeapon);
        Game.Instance.EventMgr.UnRegisterHandler("change_missile_event", OnChangeMissile);
        Game.Instance.EventMgr.UnRegisterHandler("plane_damage_event", OnPlaneDamage);
        Game.Instance.EventMgr.UnRegisterHandler("plane_dead_event", OnPlaneDead);
        Game.Instance.EventMgr.UnRegisterHandler("reload_missile_event", OnReloadMissile);
        Game.Instance.EventMgr.UnRegisterHandler("change_ammo_event", OnChangeAmmo);
        Game.Instance.EventMgr.UnRegisterHandler("weapon_fire_event", OnWeaponFire);
    }

    /// <summary>
    /// Dispatches on the name of the NGUI button that raised the click (UIButton.current). Names
    /// that are not listed are ignored.
    /// </summary>
    public void ButtonMessage()
    {
        string click_obj_name = UIButton.current.name;
        switch (click_obj_name)
        {
            case "FireTouch":
                Fire();
                break;
            case "Escape":
                // Time is restored first because Pause may have left timeScale at 0. The UIManager
                // object is destroyed before the Menu scene loads.
                Time.timeScale = 1;
                Destroy(UIManager.UIManagerScript.gameObject);
                Application.LoadLevel("Menu");
                AdManager.Instance.CreateAndRequestInterstitial();
                break;
            case "Continue":
                Continue();
                break;
            case "Pause":
                Pause();
                break;
            case "PauseContinue":
                PauseContinue();
                break;
            case "SimpleControl":
                if (fighter != null)
                {
                    // Each toggle flips a flag on the current fighter's PlayerController, then
                    // RefreshControlButton redraws the button highlight. A null fighter makes the
                    // click do nothing.
                    fighter.GetComponent<PlayerController>().SimpleControl = !fighter.GetComponent<PlayerController>().SimpleControl;
                    RefreshControlButton();
                }
                break;
            case "Gyroscope":
                if (fighter != null)
                {
                    fighter.GetComponent<PlayerController>().Acceleration = !fighter.GetComponent<PlayerController>().Acceleration;
                    RefreshControlButton();
                }
                break;
            case "SwitchView":
                GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
                mainCamera.GetComponent<FlightView>().SwitchCameras();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// With the long-touch flag set, Fire returns at once for missiles, so holding the fire control
    /// launches only non-missile weapons.
    /// </summary>
    public void LongTouchFire()
    {
        Fire(true);
    }

    /// <summary>
    /// Missiles launch only on a tap, only while the user owns at least one, and only when
    /// weapon_ht does not mark that launcher DEACTIVATE. Otherwise the warning label is set and its
    /// fade tween is restarted. Every other weapon type goes straight to the launcher.
    /// </summary>
    public void Fire(bool isLongTouch = false)
    {
        if (selected_weapon_type.Equals("Missile") && isLongTouch)
        {
            return;
        }
        Equipment equipment = PlaneConfig.Instance.getEquipmentByIdAndType(UserData.Instance.getSelectedPlaneId(), selected_weapon_id, selected_weapon_type);
        if (selected_weapon_type.Equals("Missile") && !isLongTouch)
        {
            if (UserData.Instance.getUserMissileNum(selected_weapon_id) >= 1)
            {
                Debug.Log("call WeaponLauncher to Shoot, didn't subtract missile num");
                // Example: after a DEACTIVATE reload event for a missile's name, a tap shows
                // Warning2 and returns. Once an ACTIVATE event for that name arrives, taps fire
                // again.
                if (weapon_ht[equipment.name] != null && (OPState)weapon_ht[equipment.name] == OPState.DEACTIVATE)
                {
                    Debug.Log("tobe completed show reloading hint");
                    warning.GetComponent<UILabel>().text = Localization.Get("GameHud.Warning2");
                    warning.GetComponent<TweenAlpha>().enabled = true;
                    return;
                }
            }
            else
            {
                warning.GetComponent<UILabel>().text = Localization.Get("GameHud.Warning");
                warning.GetComponent<TweenAlpha>().enabled = true;
                Debug.Log("no enough missiles:" + selected_weapon_type + ":" + selected_weapon_id);
                return;
            }
        }

        // Needs a live fighter, because there is no null check on this path.
        FlightSystem fs = fighter.GetComponent<FlightSystem>();
        fs.WeaponControl.LaunchWeapon(equipment);

    }

    /// <summary>
    /// The order matters: the panel is hidden, then a new fighter is spawned, which resets
    /// SimpleControl from user data and turns Acceleration off. The labels and control buttons are
    /// redrawn after that.
    /// </summary>
    private void Continue()
    {
        HideCrashPanel();
        InitFighterAndCamera();
        // The new plane starts with full HP, so the HP label shows it again.
        BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).hp = current_show_plane_info.defense;
        RefreshKillScoreHP();
        RefreshControlButton();
    }

    private void Pause()
    {
        ShowPausePanel();
        // timeScale 0 freezes time-scaled updates until PauseContinue or Escape sets it back to 1.
        Time.timeScale = 0;
    }

    private void PauseContinue()
    {
        HidePausePanel();
        Time.timeScale = 1;
    }

    /// <summary>
    /// Respawns the fighter in the same way as the Continue button.
    /// </summary>
    public void onCountDownFinished()
    {
        Continue();
    }

    void InitTerrainAndSkybox()
    {
        if (terrains == null)
        {
            terrains = GameObject.FindGameObjectWithTag("Terrains");
        }
        // Terrains.Init returns the prefab for the current level, and AddChild with a null parent
        // instantiates it at the scene root.
        terrain = NGUITools.AddChild(null, terrains.GetComponent<Terrains>().Init(current_level_id));
        terrain.name = "Terrain";
    }

    void InitFighterAndCamera()
    {
        if (fighters == null)
        {
            fighters = GameObject.FindGameObjectWithTag("Fighters");
        }
        // The prefab index is the plane id minus one, so plane ids are 1-based: plane 3 uses index
        // 2. The name "Fighter3User0" is what OnPlaneDamage and OnPlaneDead compare event names
        // against.
        fighter = NGUITools.AddChild(null, fighters.GetComponent<Fighters>().getFighter(current_show_plane_id - 1));
        fighter.name = "Fighter" + current_show_plane_id + "User" + 0;
        fighter.transform.localPosition = spawner_friend.transform.localPosition;
        // The fighter starts at the friendly spawner, facing toward the enemy spawner.
        fighter.transform.localRotation = Quaternion.LookRotation(spawner_enemy.transform.localPosition - spawner_friend.transform.localPosition);
        // The fighter's HP starts at the plane's defense, which is the same value Start and
        // Continue put into BattleInfo.hp.
        fighter.GetComponent<DamageManager>().HP = current_show_plane_info.defense;

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainCamera.GetComponent<FlightView>().Target = fighter;

        fighter.GetComponent<PlayerController>().SimpleControl = UserData.Instance.isSimpleControl();
        fighter.GetComponent<PlayerController>().Acceleration = false;

        InitFighterWeapon();
    }

    /// <summary>
    /// With an empty name, every missile launcher on the fighter is set up. With a name, only the
    /// matching launcher is. Each launcher is found as a child transform named after its equipment.
    /// </summary>
    private void InitFighterWeapon(string weapon_name = "")
    {
        if (weapon_name == string.Empty)
        {
            for (int i = 0; i < current_show_plane_info.equipment_list.Count; i++)
            {
                Equipment _equipment = current_show_plane_info.equipment_list[i];
                if (_equipment.type.Equals("Missile"))
                {
                    fighter.transform.FindChild(_equipment.name).GetComponent<WeaponLauncher>().AmmoMax = _equipment.num;
                    fighter.transform.FindChild(_equipment.name).GetComponent<WeaponLauncher>().AmmoTotal = UserData.Instance.getUserMissileNum(_equipment.id);
                    int selected_missile_num = UserData.Instance.getUserMissileNum(_equipment.id);
                    // The loaded Ammo is the smaller of the missiles owned and the launcher's
                    // capacity. Owning 7 with a capacity of 4 gives Ammo 4 and AmmoTotal 7, and
                    // owning 2 gives Ammo 2.
                    fighter.transform.FindChild(_equipment.name).GetComponent<WeaponLauncher>().Ammo = selected_missile_num < _equipment.num ? selected_missile_num : _equipment.num;
                    // Only the full setup sends ACTIVATE events, which OnReloadMissile records in
                    // weapon_ht. The named branch is the one OnReloadMissile calls, so it sends
                    // nothing and does not feed back into that handler.
                    Game.Instance.EventMgr.SendEvent(new OnReloadMissileEvent(OPState.ACTIVATE, _equipment.name));
                }
            }
        }
        else
        {
            for (int i = 0; i < current_show_plane_info.equipment_list.Count; i++)
            {
                Equipment _equipment = current_show_plane_info.equipment_list[i];
                if (_equipment.type.Equals("Missile")
                    && _equipment.name.Equals(weapon_name))
                {
                    fighter.transform.FindChild(_equipment.name).GetComponent<WeaponLauncher>().AmmoMax = _equipment.num;
                    fighter.transform.FindChild(_equipment.name).GetComponent<WeaponLauncher>().AmmoTotal = UserData.Instance.getUserMissileNum(_equipment.id);
                    int selected_missile_num = UserData.Instance.getUserMissileNum(_equipment.id);
                    fighter.transform.FindChild(_equipment.name).GetComponent<WeaponLauncher>().Ammo = selected_missile_num < _equipment.num ? selected_missile_num : _equipment.num;
                }
            }
        }
    }

    #region refresh hud
    /// <summary>
    /// RefreshPlaneStatus runs first, so RefreshWeaponBox can pick a default weapon before the
    /// other panels redraw.
    /// </summary>
    private void Refresh()
    {
        RefreshPlaneStatus();
        RefreshKillScoreHP();
        RefreshLeftCorner();
        RefreshControlButton();
        RefreshControlArea();
    }

    private void RefreshControlArea()
    {
        // In joystick mode the touch fire area is hidden, and it is shown in every other mode.
        if (UserData.Instance.isJoystick())
        {
            fire_touch.SetActive(false);
        }
        else
        {
            fire_touch.SetActive(true);
        }
    }

    private void RefreshControlButton()
    {
        if (fighter != null)
        {
            PlayerController pc = fighter.GetComponent<PlayerController>();
            // All four button states get the same sprite, so pressing or hovering does not change
            // the look. Green with the "light" sprite marks the option as on, and white with the
            // "normal" sprite marks it as off.
            if (pc.Acceleration)
            {
                gyroscope.GetComponent<UIButton>().normalSprite = "other_light";
                gyroscope.GetComponent<UIButton>().disabledSprite = "other_light";
                gyroscope.GetComponent<UIButton>().hoverSprite = "other_light";
                gyroscope.GetComponent<UIButton>().pressedSprite = "other_light";
                gyroscope.transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;
            }
            else
            {
                gyroscope.GetComponent<UIButton>().normalSprite = "other_normal";
                gyroscope.GetComponent<UIButton>().disabledSprite = "other_normal";
                gyroscope.GetComponent<UIButton>().hoverSprite = "other_normal";
                gyroscope.GetComponent<UIButton>().pressedSprite = "other_normal";
                gyroscope.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
            }

            if (pc.SimpleControl)
            {
                simple_control.GetComponent<UIButton>().normalSprite = "other_light";
                simple_control.GetComponent<UIButton>().disabledSprite = "other_light";
                simple_control.GetComponent<UIButton>().hoverSprite = "other_light";
                simple_control.GetComponent<UIButton>().pressedSprite = "other_light";
                simple_control.transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;
            }
            else
            {
                simple_control.GetComponent<UIButton>().normalSprite = "other_normal";
                simple_control.GetComponent<UIButton>().disabledSprite = "other_normal";
                simple_control.GetComponent<UIButton>().hoverSprite = "other_normal";
                simple_control.GetComponent<UIButton>().pressedSprite = "other_normal";
                simple_control.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
            }
        }
    }

    private void RefreshPlaneStatus()
    {
        // The sprite name is built from the plane id, e.g. "plane_2_status" for plane 2.
        plane_status.transform.FindChild("Plane").GetComponent<UISprite>().spriteName = "plane_" + current_show_plane_id + "_status";
        RefreshWeaponBox();
    }

    private void RefreshWeaponBox()
    {
        // The first pass finds the widest missile label in characters, measured as name + " X00".
        // A missile named "ABCD" gives 8. Every bar gets this width so they line up.
        int max_hud_bar_width = 0;
        for (int i = 0; i < current_show_plane_info.equipment_list.Count; i++)
        {
            switch (current_show_plane_info.equipment_list[i].type)
            {
                case "Missile":
                    MissileInfo missile_info = PlaneConfig.Instance.getMissileInfoByEquipment(current_show_plane_info.equipment_list[i]);
                    if ((missile_info.name + " X00").Length > max_hud_bar_width)
                    {
                        max_hud_bar_width = (missile_info.name + " X00").Length;
                    }
                    break;
                default:
                    break;
            }
        }
        for (int i = 0; i < current_show_plane_info.equipment_list.Count; i++)
        {
            bool is_weapon_selected = false;
            int equipment_id = current_show_plane_info.equipment_list[i].id;
            string equipment_type = current_show_plane_info.equipment_list[i].type;

            // If nothing is selected yet, the first missile in the equipment list becomes the
            // selection.
            if (selected_weapon_id == 0 && selected_weapon_type.Equals(string.Empty) && equipment_type.Equals("Missile"))
            {
                selected_weapon_id = equipment_id;
                selected_weapon_type = equipment_type;
            }

            if (selected_weapon_id == equipment_id && selected_weapon_type.Equals(equipment_type))
            {
                is_weapon_selected = true;
                if (fighter != null)
                {
                    // The WeaponController is switched by the equipment's list index, so the list
                    // order has to match the weapon order on the fighter.
                    fighter.GetComponent<WeaponController>().SwitchWeapon(i);
                }
            }

            GameObject obj;
            string child_name = current_show_plane_info.equipment_list[i].type + "_" + current_show_plane_info.equipment_list[i].id;
            // Each bar is created once and named "<type>_<id>". Later calls find it by that name
            // and only refresh its selection state. The width computed above reaches a bar only
            // when it is created.
            if (weapon_box.transform.FindChild(child_name) == null)
            {
                obj = NGUITools.AddChild(weapon_box, hud_weapon_bar);
                obj.GetComponent<HudWeaponBar>().Init(
                    i,
                    current_show_plane_id,
                    current_show_plane_info.equipment_list[i],
                    is_weapon_selected,
                    max_hud_bar_width);
                // Bars stack downward 34 px apart: index 0 sits at y = -10 and index 1 at y = -44.
                obj.transform.localPosition = new Vector3(
                    0, -34 * (1 + i) + 24, 0);
                obj.name = child_name;
            }
            else
            {
                obj = weapon_box.transform.FindChild(child_name).gameObject;
                obj.GetComponent<HudWeaponBar>().Refresh(equipment_id, equipment_type, is_weapon_selected);

            }
            // The warning text is cleared on each pass, so any weapon box redraw removes a pending
            // warning, provided the plane has equipment.
            warning.GetComponent<UILabel>().text = string.Empty;
        }
    }

    private void RefreshRadar()
    {
        if (fighter == null)
        {
            return;
        }
        // InverseTransformPoint puts the center object in the fighter's local space, so the radar
        // is heading-up: local x becomes the marker's x and local z (ahead) becomes its y.
        Vector3 center_relative_pos = fighter.transform.InverseTransformPoint(center_object.transform.position);
        float radar_image_width = center_relative_pos.x * mapScale;
        float radar_image_height = center_relative_pos.z * mapScale;
        // The marker is hidden once either scaled offset passes half the map size, but its
        // position is still updated, so it reappears in place when it comes back inside.
        if (radar_image_width > radar_width / 2 || radar_image_width < -radar_width / 2 || radar_image_height > radar_height / 2 || radar_image_height < -radar_height / 2)
        {
            radar_flag.gameObject.SetActive(false);
        }
        else
        {
            radar_flag.gameObject.SetActive(true);
        }
        radar_flag.transform.localPosition = new Vector3(radar_image_width, radar_image_height, 0);
    }

    private void RefreshKillScoreHP()
    {
        // All three labels read the stored BattleInfo, so the callers change that record first and
        // then call this method.
        killed.transform.FindChild("Label").GetComponent<UILabel>().text = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).kills.ToString();
        score.transform.FindChild("Label").GetComponent<UILabel>().text = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).score.ToString();
        hp.transform.FindChild("Label").GetComponent<UILabel>().text = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).hp.ToString();
    }

    private void RefreshLeftCorner()
    {
        PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(current_show_plane_id);
        BattleInfo bi = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish);
        // For US planes the friendly count goes on Blue, and for RU planes on Red. For any other
        // country value these labels are left as they are.
        if (plane_info.country.Equals("US"))
        {
            blue_red.transform.FindChild("Blue").GetComponent<UILabel>().text = bi.friend_survival.ToString();
            blue_red.transform.FindChild("Red").GetComponent<UILabel>().text = bi.enemy_survival.ToString();
        }

        if (plane_info.country.Equals("RU"))
        {
            blue_red.transform.FindChild("Red").GetComponent<UILabel>().text = bi.friend_survival.ToString();
            blue_red.transform.FindChild("Blue").GetComponent<UILabel>().text = bi.enemy_survival.ToString();
        }

        // The kill feed is rebuilt from scratch: every existing label under Grid is destroyed, and
        // one label is created per battle record.
        UILabel[] labels = status_scrollview.transform.FindChild("Grid").GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            NGUITools.Destroy(labels[i].gameObject);
        }
        List<BattleRecordInfo> battle_record_list = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).battle_record_list;
        if (battle_record_list != null && battle_record_list.Count > 0)//显示战绩
        {
            foreach (BattleRecordInfo record in battle_record_list)
            {
                string killer_color = string.Empty;
                string death_color = string.Empty;
                GameObject obj = NGUITools.AddChild(status_scrollview.transform.FindChild("Grid").gameObject, death_info_label);
                // Each label is named with its death timestamp so CompareNewestFirst can order the
                // labels.
                obj.name = record.death_timestampmilliseconds;

                UILabel label = obj.GetComponent<UILabel>();

                // The number extracted from each name is used as a plane id for the country color
                // and the plane name, and -1 means no number was found. A record with no killer id
                // is shown as a crash of the dead plane.
                int killer_id = FXUtils.extractNumberFromString(record.killer_name, 1);
                int death_id = FXUtils.extractNumberFromString(record.death_name, 1);
                string killer = string.Empty;
                string death = string.Empty;
                if (killer_id != -1)
                {
                    PlaneInfo killer_plane_info = PlaneConfig.Instance.GetPlaneInfo(killer_id);
                    // The hex codes are NGUI color markup: text between [RRGGBB] and [-] is drawn
                    // in that color.
                    if (killer_plane_info.country.Equals("US")) killer_color = "47B5F8";
                    if (killer_plane_info.country.Equals("RU")) killer_color = "F68371";
                    killer = killer_plane_info.name;
                }

                if (death_id != -1)
                {
                    PlaneInfo death_plane_info = PlaneConfig.Instance.GetPlaneInfo(death_id);
                    if (death_plane_info.country.Equals("US")) death_color = "47B5F8";
                    if (death_plane_info.country.Equals("RU")) death_color = "F68371";
                    death = death_plane_info.name;
                }

                if (killer_id == -1)
                {
                    label.text = "[" + death_color + "]" + BattleData.Instance.extractNickname(record.death_name) + "[-] [" + death + "] " + "CRASH ";
                }
                else
                {
                    label.text = "[" + killer_color + "]" + BattleData.Instance.extractNickname(record.killer_name) + "[-] [" + killer + "] " + "[" + killer_color + "]KILL[-] " + "[" + death_color + "]" + BattleData.Instance.extractNickname(record.death_name) + "[-] [" + death + "]";
                }
            }
        }
        status_scrollview.transform.FindChild("Grid").GetComponent<UIGrid>().sorting = UIGrid.Sorting.Custom;
        status_scrollview.transform.FindChild("Grid").GetComponent<UIGrid>().onCustomSort = CompareNewestFirst;
        status_scrollview.transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
    }

    #endregion

    /// <summary>
    /// Sorts names in descending string order. With labels named "500" and "900", Compare("500",
    /// "900") &lt; 0 puts "900" first. This matches numeric order only while every timestamp has
    /// the same number of digits.
    /// </summary>
    public static int CompareNewestFirst(Transform a, Transform b)
    {
        return string.Compare(b.name, a.name);
    }
    #region show result when battle over

    private void ShowWinOrLose()
    {
        // Only "Player" or "Enemy" schedules a result screen, and any other value schedules
        // nothing. Invoke finds the target by its method name string, so renaming ShowResultWin or
        // ShowResultLose breaks the call without a compile error.
        if (BattleData.Instance.checkWhoWin().Equals("Player"))
        {
            Invoke("ShowResultWin", GameConfig.Instance.delay_time_to_show_result);
        }
        if (BattleData.Instance.checkWhoWin().Equals("Enemy"))
        {
            Invoke("ShowResultLose", GameConfig.Instance.delay_time_to_show_result);
        }
    }
    #endregion

    #region Event
    private void OnPlaneDead(AirStrike.Event e)
    {
        OnPlaneDeadEvent ev = (OnPlaneDeadEvent)e;

        // subtractFriendEnemy returns the side's count after the subtraction. A negative value
        // skips the record, the crash panel and kill credit, and only rechecks the outcome.
        int survivalAfterSubtract = BattleData.Instance.subtractFriendEnemy(ev.death_tag);

        if (survivalAfterSubtract < 0)
        {
            ShowWinOrLose();
            return;
        }

        BattleRecordInfo bri = new BattleRecordInfo();
        bri.death_name = ev.death_name;
        bri.death_tag = ev.death_tag;
        bri.killer_name = ev.killer_name;
        bri.killer_tag = ev.killer_tag;
        bri.death_reason = ev.death_reason;
        // This millisecond stamp later becomes the feed label's name, which CompareNewestFirst
        // sorts on.
        bri.death_timestampmilliseconds = FXUtils.GetMillisecondsTimeStampUtcNow();
        BattleData.Instance.addBattleRecordInfo(bri);

        if (GameConfig.Instance.isPlaneUserByName(ev.death_name))//我死了
        {
            ShowCrashPanel();
        }

        // The kill is credited only when the killer's name matches the player's current fighter,
        // which InitFighterAndCamera names "Fighter<planeId>User0".
        if (fighter != null && ev.killer_name.Equals(fighter.name))//击杀+1
        {
            BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).kills++;
            BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).score += GameConfig.Instance.score_of_kill_plane;
            RefreshKillScoreHP();

            // Achievement 4 is unlocked and saved only the first time the player kills a plane.
            // Later kills only update kills and score.
            if (!UserData.Instance.isUserAchievementUnlocked(4))
            {
                UserData.Instance.unlockUserAchievement(4);
                SocialManager.Instance.UnlockAchievement(4);
                GameData.Instance.WriteUserData();
                Debug.Log("Achievement:" + 4 + " unlocked");
            }

        }

        RefreshLeftCorner();
        // Checks the outcome after every recorded death, so the result is scheduled as soon as one
        // side is eliminated.
        ShowWinOrLose();
    }

    private void OnPlaneDamage(AirStrike.Event e)
    {
        OnPlaneDamageEvent ev = (OnPlaneDamageEvent)e;
        // With no fighter, HP is shown as 0 whatever the event holds.
        if (fighter == null)
        {
            BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).hp = 0;
            RefreshKillScoreHP();
            return;
        }
        if (ev.damage_name.Equals(fighter.name))
        {
            // Damage counts only when the event names the player's current fighter, and HP is
            // clamped at 0. For example, HP 30 with damage 45 gives 0.
            BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).hp -= ev.damage;
            if (BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).hp < 0)
            {
                BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish).hp = 0;
            }
            RefreshKillScoreHP();
        }
    }

    private void OnSelectWeapon(AirStrike.Event e)
    {
        selected_weapon_type = ((OnSelectWeaponEvent)e).selected_weapon_type;
        selected_weapon_id = ((OnSelectWeaponEvent)e).selected_weapon_id;
        // The box is redrawn with the new selection before the warning is decided, because
        // RefreshWeaponBox clears the warning text.
        RefreshWeaponBox();

        // Bullets never warn. A missile warns when the user owns none of that id, even though it
        // is now selected.
        if (selected_weapon_type.Equals("Bullet") || (
            selected_weapon_type.Equals("Missile") && UserData.Instance.getUserMissileNum(selected_weapon_id) > 0))
        {
            warning.GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            warning.GetComponent<UILabel>().text = Localization.Get("GameHud.Warning");
            warning.GetComponent<TweenAlpha>().enabled = true;
        }
    }

    private void OnChangeMissile(AirStrike.Event e)
    {
        OnChangeMissileEvent ev = (OnChangeMissileEvent)e;

        // ADD sets up all missile launchers again, so the new stock reaches Ammo and AmmoTotal and
        // fresh ACTIVATE reload events are sent. Any other state only redraws the bars.
        if (ev.op_state == OPState.ADD)
        {
            InitFighterWeapon();
        }

        RefreshWeaponBox();
    }

    private void ShowResult(ResultInnerState state)
    {
        // The result state receives this HUD object, a depth taken from the HUD's local z, the
        // current BattleInfo, and whether the player won or lost.
        ResultStateParam rp = new ResultStateParam(transform.localPosition.z - 10f, this.gameObject);
        rp.battle_info = BattleData.Instance.getCurrentBattleInfo(BattleType.Skirmish);
        rp.state = state;
        GameManager.Instance.SwitchTo(new ResultState(EnterExitState.CloseUI), rp, EnterExitState.CloseUI);
    }

    private void ShowResultWin()
    {
        ShowResult(ResultInnerState.Win);
    }

    private void ShowResultLose()
    {
        ShowResult(ResultInnerState.Lose);
    }

    #endregion

    #region refresh in both pause and crash
    private void RefreshWeapon()
    {
        // The pause panel is checked last, so it wins if both panels are active. If neither is
        // active, the grid left from the previous call is used.
        if (crash_panel.activeSelf)
        {
            weapon_grid = crash_weapon_grid;
        }

        if (pause_panel.activeSelf)
        {
            weapon_grid = pause_weapon_grid;
        }
        // The grid is emptied first, then one WeaponBar is added per missile on the plane, each
        // told whether the plane is unlocked for the user.
        List<Transform> childList = weapon_grid.GetComponent<UIGrid>().GetChildList();
        if (childList != null && childList.Count > 0)
        {
            for (int i = 0; i < childList.Count; i++)
            {
                NGUITools.Destroy(childList[i].gameObject);
            }
        }
        bool is_plane_unlocked = !UserData.Instance.isUserPlaneLocked(current_show_plane_id);
        for (int i = 0; i < current_show_plane_info.equipment_list.Count; i++)
        {
            if (current_show_plane_info.equipment_list[i].type.Equals("Missile"))
            {
                GameObject obj = NGUITools.AddChild(weapon_grid, weapon_bar_prefab);
                obj.GetComponent<WeaponBar>().Init(gameObject, current_show_plane_info.equipment_list[i].id, current_show_plane_info.equipment_list[i].type, is_plane_unlocked);
            }
        }

        weapon_grid.GetComponent<UIGrid>().Reposition();
    }

    private void ShowCrashPanel()
    {
        crash_panel.SetActive(true);
        // The countdown is reset each time the panel opens, and the panel is activated before
        // RefreshWeapon so that its grid is chosen.
        crash_panel.transform.FindChild("Notice").FindChild("CountDown").GetComponent<CountDown>().ResetCountDownTime();
        RefreshWeapon();
    }

    private void HideCrashPanel()
    {
        crash_panel.SetActive(false);
    }

    private void ShowPausePanel()
    {
        pause_panel.SetActive(true);
        RefreshWeapon();
    }

    private void HidePausePanel()
    {
        pause_panel.SetActive(false);
    }

    private void OnReloadMissile(AirStrike.Event e)
    {
        OnReloadMissileEvent ev = (OnReloadMissileEvent)e;

        // The state is recorded for every reload event, and Fire reads it. Only ACTIVATE reloads
        // that launcher's ammo from user data and redraws the weapon box.
        weapon_ht[ev.weapon_name] = ev.op_state;

        if (ev.op_state == OPState.ACTIVATE)
        {
            InitFighterWeapon(ev.weapon_name);
            RefreshWeaponBox();
        }
    }

    private void OnChangeAmmo(AirStrike.Event e)
    {
        OnChangeAmmoEvent ev = (OnChangeAmmoEvent)e;

        for (int i = 0; i < current_show_plane_info.equipment_list.Count; i++)
        {
            if (current_show_plane_info.equipment_list[i].name.Equals(ev.weapon_name))
            {
                int selected_missile_num = UserData.Instance.getUserMissileNum(current_show_plane_info.equipment_list[i].id);
                // Only AmmoTotal follows the user's stock here, and the loaded Ammo count is left
                // untouched. A fighter must exist, and it must have a child named after the
                // weapon.
                fighter.transform.FindChild(ev.weapon_name).GetComponent<WeaponLauncher>().AmmoTotal = selected_missile_num;
            }
        }
    }

    private void OnWeaponFire(AirStrike.Event e)
    {
        OnWeaponFireEvent ev = (OnWeaponFireEvent)e;
        // Firing through an event follows the same missile, reload and long-touch rules as the
        // fire button.
        Fire(ev.isLongTouched);
    }
    #endregion
}
