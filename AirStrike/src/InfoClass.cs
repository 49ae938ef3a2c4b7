/*
 * Plain data holders with public fields and no behaviour, describing missiles, planes and their
 * equipment, nicknames, and per-user settings, items, level progress, controls and achievements.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissileInfo{
	public int id;
	public string name;
	public string desc;
	public int damage;
    public int itemprice_id;
    /// <summary>
    /// Price entries for this missile, kept alongside the separate itemprice_id field.
    /// </summary>
    public List<Price> price_list;
}

public class NicknameInfo{
	public int id;
	public string name;
}

public class PlaneInfo{
	public int id;
	public string name;
	public string fullname;
	public string desc;
	public string country;
	public int speed;
	public int mobility;
	public int attack;
	public int defense;
	/// <summary>
	/// Each entry holds a type string, an id, a count and a name.
	/// </summary>
	public List<Equipment> equipment_list;
}
public class Equipment{
	public string type;
	public int id;
	public int num;
	public string name;
}
public class UserSetting{
	public float sound_volume;
	public float music_volume;
}
public class UserItemInfo{
	public int item_id;
	public int num;
	public int status;
}
public class UserLevelInfo{
	public int level_id;
	/// <summary>
	/// Lock and play state are ints here, unlike the bool flags in UserController and
	/// UserAchievement.
	/// </summary>
	public int locked;
	public int played;
}
public class UserController{
	public bool isJoystick;
	public bool isInverse;
	public bool isSimpleControl;
	public int view_mode;
}

public class UserAchievement{
	public int achievement_id;
	public bool isUnlocked;
	
}
