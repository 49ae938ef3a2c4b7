/// <summary>
/// Holds string constants that name event kinds, grouped by topic: gold and coin changes and coin
/// shortage, fuel and fuel tank, items and missiles, plane and level unlocks, missile and weapon
/// selection, deaths and plane damage, ammo, missile reloading, going to war, equipping planes,
/// pilot name changes, sign in or out, and weapon fire. Each value is its constant's name in
/// lowercase, and all values are distinct. Because they are const, callers compile the strings in,
/// so changing one requires rebuilding its users.
/// </summary>
public class EventName
{
    public const string CHANGE_GOLD_EVENT = "change_gold_event";
    public const string CHANGE_COIN_EVENT = "change_coin_event";
    public const string NOT_ENOUGH_COIN_EVENT = "not_enough_coin_event";

    public const string CHANGE_FUEL_EVENT = "change_fuel_event";
    public const string CHANGE_FUEL_TANK_EVENT = "change_fuel_tank_event";

    public const string CHANGE_ITEM_EVENT = "change_item_event";
	public const string CHANGE_MISSILE_EVENT = "change_missile_event";

    public const string UNLOCK_PLANE_EVENT = "unlock_plane_event";
    public const string UNLOCK_LEVEL_EVENT = "unlock_level_event";

    public const string SELECT_MISSILE_EVENT = "select_missile_event";
    public const string SELECT_WEAPON_EVENT = "select_weapon_event";

    public const string ENEMY_DEAD_EVENT = "enemy_dead_event";
    public const string FRIEND_DEAD_EVENT = "friend_dead_event";
    public const string PLAYER_DEAD_EVENT = "player_dead_event";

    public const string PLANE_DEAD_EVENT = "plane_dead_event";
    public const string PLANE_DAMAGE_EVENT = "plane_damage_event";

    public const string CHANGE_AMMO_EVENT = "change_ammo_event";

    public const string RELOAD_MISSILE_EVENT = "reload_missile_event";
    public const string RELOADING_MISSILE_EVENT = "reloading_missile_event";

    public const string GO_WAR_EVENT = "go_war_event";

    public const string EQUIP_PLANE_EVENT = "equip_plane_event";

    public const string CHANGE_PILOTNAME_EVENT = "change_pilotname_event";

    public const string SIGN_INOUT_EVENT = "sign_inout_event";
    
    public const string WEAPON_FIRE_EVENT = "weapon_fire_event";
}
