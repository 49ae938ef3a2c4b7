/*
 * Keeps the player's profile as one static instance that can be replaced: currencies, fuel, score,
 * owned items, planes, missiles, levels, achievements and control settings. Many changes send an
 * event through Game.Instance.EventMgr so listeners can refresh, and item activation and use save
 * through GameData.Instance.WriteUserData. When there is too little, the subtract methods change
 * nothing and return the amount that would result, which is negative for gold, coin, items and
 * missiles. Items are either repeatable, tracked by count, or non-repeatable, tracked by a status
 * where activating one clears the others of its type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UserData{
	
	public int user_gold_num;
	public int user_coin_num;
	public int selected_plane_id;
	public int selected_level_id;
	public int selected_player_mode;
	public float classic_highest_score;
	public float modern_highest_score;
	/// <summary>
	/// Holds the ids passed to unlockPlane. It is separate from user_plane_info_list, the owned
	/// planes, which isUserPlaneLocked and setSelectedPlaneId check.
	/// </summary>
	public List<int> unlocked_plane_list;
	public bool no_ads;
	
	/// <summary>
	/// max_fuel does not bound this by itself. AddFuel clamps to the active tank's max, while
	/// setUserFuel stores any value.
	/// </summary>
	public int fuel;
	public int max_fuel;
	public int score;
	public string pilot_name;

	public int last_start_auto_generate_fuel_time;	
	
	public List<UserItemInfo> user_item_info_list;
	public List<UserPlaneInfo> user_plane_info_list;
	public List<UserMissileInfo> user_missile_info_list;
	public List<UserLevelInfo> user_level_info_list;
	public List<UserAchievement> user_achievement_list;
	
	//控制
	public UserSetting user_setting;
	public UserController user_controller;
	
	/// <summary>
	/// Defaults for a new profile: zero currencies and fuel, empty lists, half volume for music and
	/// sound, and joystick, inverse and simple control all switched on.
	/// </summary>
	private UserData()
	{
		user_coin_num = 0;
		user_gold_num = 0;
		selected_plane_id = 0;
		selected_level_id = 0;
		selected_player_mode = 0;
		classic_highest_score = 0;
		modern_highest_score = 0;
		no_ads = false;
		
		fuel = 0;
		max_fuel = 0;
		score = 0;
		pilot_name = string.Empty;
		
		last_start_auto_generate_fuel_time = 0;
		
		user_item_info_list = new List<UserItemInfo>();
		user_plane_info_list = new List<UserPlaneInfo>();
		user_missile_info_list = new List<UserMissileInfo>();
		user_level_info_list = new List<UserLevelInfo>();
		unlocked_plane_list = new List<int>();
		
		user_achievement_list = new List<UserAchievement>();
		
		user_setting = new UserSetting();
		user_setting.sound_volume = 0.5f;
		user_setting.music_volume = 0.5f;
		
		user_controller = new UserController();
		user_controller.isJoystick = true;
		user_controller.isInverse = true;
		user_controller.isSimpleControl = true;
		user_controller.view_mode = 0;
	}
	
	/// <summary>
	/// Created at once with the defaults. The setter swaps in another profile, after which
	/// references to the old object no longer see changes.
	/// </summary>
	private static UserData instance = new UserData();
	public static UserData Instance {
		get {
			return instance;
		}
		set {
			instance = value;
		}
	}
	
	public void AddGold(int gold)
	{
		user_gold_num += gold;
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeGoldEvent(AirStrike.OPState.ADD,gold));
	}
	
	/// <summary>
	/// Subtracts and sends the event only when enough gold is held. Otherwise gold is unchanged and
	/// the shortfall comes back as a negative: 30 held and 50 asked returns -20.
	/// </summary>
	public int SubtractGold(int gold)
	{
		if(user_gold_num >= gold)
		{
			user_gold_num -= gold;
			Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeGoldEvent(AirStrike.OPState.SUBTRACT,gold));
			return user_gold_num;	
		}
		else
		{
			return user_gold_num - gold;
		}
	}
	
	public void AddCoin(int coin)
	{
		user_coin_num += coin;
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeCoinEvent(AirStrike.OPState.ADD,coin));

	}
	
	/// <summary>
	/// Same contract as SubtractGold, applied to coins.
	/// </summary>
	public int SubtractCoin(int coin)
	{
		if(user_coin_num >= coin)
		{
			user_coin_num -= coin;
			Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeCoinEvent(AirStrike.OPState.SUBTRACT,coin));
			return user_coin_num;	
		}
		else
		{
			return user_coin_num - coin;
		}
		
	}
	
	/// <summary>
	/// For an item already held, a non-repeatable one is reset to a count of 1 and activated, while
	/// a repeatable one gains num. That path sends one item event and returns without the fuel-tank
	/// step below. Gold and coin item ids also credit the matching currency, so the item count and
	/// the currency rise together.
	/// </summary>
	public void AddItem(int item_id,int num)
	{        
		for(int i =0;i<user_item_info_list.Count;i++)
		{	
			if(user_item_info_list[i].item_id == item_id)
			{
				ItemInfo item_info = ItemConfig.Instance.GetItem(user_item_info_list[i].item_id);
				AirStrike.OPState op_state;
				if(item_info.repeatable == 0)
				{
					user_item_info_list[i].num = 1;
					ActivateItem(item_id);
					op_state = AirStrike.OPState.ACTIVATE;
				}
				else
				{
					user_item_info_list[i].num += num;
					if(item_id == GameConfig.Instance.gold_item_id)
					{
						AddGold(num);
					}
					if(item_id == GameConfig.Instance.coin_item_id)
					{ 
						AddCoin(num);
					}
					op_state = AirStrike.OPState.ADD;
				}
				Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id, op_state));
				return;				
			}
		}
        
		//未拥有该物品
		UserItemInfo new_item = new UserItemInfo();
		new_item.item_id = item_id;
		new_item.num = num;
		user_item_info_list.Add(new_item);
		
		//立刻激活
		ActivateItem(item_id);
		
		ItemInfo new_item_info = ItemConfig.Instance.GetItem(new_item.item_id);
		if(new_item_info.repeatable == 0)
		{
			Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id, AirStrike.OPState.ACTIVATE));
		}
		else
		{
			Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id, AirStrike.OPState.ADD));
		}
		
		// A newly gained fuel tank sets the cap first and then fills fuel to that cap; setUserFuel
		// sends its own NONE event.
		if(new_item_info.type == GameConfig.Instance.fuel_tank_item_type_id)
		{
			AirStrike.OnChangeFuelTankEvent evt = new AirStrike.OnChangeFuelTankEvent();
			Game.Instance.EventMgr.SendEvent(evt);
			setMaxFuel(new_item_info.max);
			setUserFuel(new_item_info.max);
		}

		//特殊 金币，钻石
		if(item_id == GameConfig.Instance.gold_item_id)
		{
			AddGold(num);
		}
		if(item_id == GameConfig.Instance.coin_item_id)
		{ 
			AddCoin(num);
		}
		GameData.Instance.WriteUserData();
	}
	
	/// <summary>
	/// For a non-repeatable item, sets status 1 on every entry with this id and 0 on every other
	/// entry of the same type, then returns how many entries it activated. A repeatable item is
	/// left as it is and 0 is returned. This method sends no event; AddItem and UseItem send their
	/// own.
	/// </summary>
	public int ActivateItem(int item_id)
	{
		ItemInfo item_info = ItemConfig.Instance.GetItem(item_id);
		int count = 0;
		if(item_info.repeatable == 0)
		{
			for(int i=0;i<user_item_info_list.Count;i++)
			{
				if(user_item_info_list[i].item_id == item_id)
				{
					user_item_info_list[i].status = 1;
					count++;
				}
				else
				{
					ItemInfo current_item_info = ItemConfig.Instance.GetItem(user_item_info_list[i].item_id);
					if(item_info.type == current_item_info.type)
					{
						user_item_info_list[i].status = 0;					
					}
				}
			}
		}
		GameData.Instance.WriteUserData();
		return count;
	}
	
	/// <summary>
	/// The DEACTIVATE event goes out before the search, so it is sent even when the item is not
	/// held. Only the first matching entry is cleared, which returns 1; no match returns 0. Other
	/// items of the same type are not touched.
	/// </summary>
	public int DeactivateItem(int item_id)
	{
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id, AirStrike.OPState.DEACTIVATE));
		int count = user_item_info_list.Count;
		for(int i=0;i<count;i++)
		{
			if(user_item_info_list[i].item_id == item_id)
			{
					user_item_info_list[i].status = 0;
					GameData.Instance.WriteUserData();
					return 1;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// When repeatable is 1, num is taken from the first matching entry, which is removed at zero,
	/// and the remaining count is returned. Too few leaves the count alone and returns the negative
	/// shortfall. Any other repeatable value toggles the item between active and inactive instead
	/// of using it up. If no entry matches the id, -99999 is returned.
	/// </summary>
	public int UseItem(int item_id,int num = 1)
	{		
		ItemInfo item_info = ItemConfig.Instance.GetItem(item_id);
		int repeatable = item_info.repeatable;

		int count = -99999;//默认没有改物品
		for(int i=0;i<user_item_info_list.Count;i++)
		{
			if(repeatable == 1)
			{			
				if(user_item_info_list[i].item_id == item_id)
				{
					if(user_item_info_list[i].num >= num)
					{
						user_item_info_list[i].num -= num;
						count = user_item_info_list[i].num;
						if(user_item_info_list[i].num == 0)
						{
							// Removing inside the loop works because the break below ends the loop
							// at once, so no index is skipped.
							user_item_info_list.RemoveAt(i);
						}
						Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id,AirStrike.OPState.SUBTRACT));
					}
					else
					{
						count = user_item_info_list[i].num-num;					
					}
					break;
				}
			}
			else
			{
				if(user_item_info_list[i].item_id == item_id)
				{
					if(user_item_info_list[i].status==1)
					{
						DeactivateItem(item_id);
						Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id, AirStrike.OPState.DEACTIVATE));
					}
					else
					{
						ActivateItem(item_id);
						Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeItemEvent(item_id, AirStrike.OPState.ACTIVATE));
					}
	
					count++;
				}
			}
			

		}
		GameData.Instance.WriteUserData();
		return count;
	}
	
	/// <summary>
	/// Chooses the add method by the unit string. item_id is used only for "Item", and an unknown
	/// unit does nothing.
	/// </summary>
	public void AddX(string unit,int item_id,int num = 1)
	{//增加所有数值型
		switch (unit)
		{
		case "Gold":
			//金币
			AddGold(num);
			break;
		case "Coin":
			//钻石
			AddCoin(num);
			break;
		case "Item":
			//物品
			AddItem(item_id,num);
			break;
		case "Fuel":
			//能量
			AddFuel(num);
			break;
		}
	}
	
	/// <summary>
	/// Returns whatever the chosen subtract method returns, so the failure value depends on that
	/// method. An unknown unit returns -100000.
	/// </summary>
	public int SubtractX(string unit,int item_id,int num)
	{//扣掉所有数值型
		switch (unit)
		{
		case "Gold":
			//金币
			return SubtractGold(num);
		case "Coin":
			//钻石
			return SubtractCoin(num);
		case "Item":
			//物品
			return UseItem(item_id,num);
		case "Fuel":
			//能量
			return SubtractFuel(num);
		default:
			return -100000;
		}
	}
		
	public int getUserCoin()
	{
		return user_coin_num;
	}
	
	public int getUserGold()
	{
		return user_gold_num;
	}
	
	public UserItemInfo getUserItemInfoByItemId(int item_id)
	{
		foreach(UserItemInfo user_item_info in user_item_info_list)
		{
			if(user_item_info.item_id == item_id)
			{
				return user_item_info;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds a new list on each call, filtered by each item's useflag in the config. The entries
	/// are the same objects held in user_item_info_list, so editing them changes the profile.
	/// </summary>
	public List<UserItemInfo> getUserItemInfoListByUseFlag(UseFlag use_flag)
	{
		List<UserItemInfo> result = new List<UserItemInfo>();
		foreach(UserItemInfo user_item_info in user_item_info_list)
		{
			ItemInfo item_info = ItemConfig.Instance.GetItem(user_item_info.item_id);
			if(item_info.useflag == use_flag)
			{
				result.Add(user_item_info);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Returns the first entry of the given type whose status is 1, or null when none is active.
	/// ActivateItem clears the other entries of a non-repeatable type, so that entry is the only
	/// active one.
	/// </summary>
	public UserItemInfo getActiveItemByType(int type)
	{//返回该类型当前已经激活的物品

		for(int i=0;i<user_item_info_list.Count;i++)
		{//根据类型查找
			ItemInfo item_info = ItemConfig.Instance.GetItem(user_item_info_list[i].item_id);
			if(type == item_info.type)
			{
				if(user_item_info_list[i].status == 1)
				{
					return user_item_info_list[i];
				}	
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Stores the level and applies it straight to AudioController's "Music" category.
	/// setSoundVolume does the same for "SFX".
	/// </summary>
	public void setMusicVolume(float volume)
	{
		user_setting.music_volume = volume;
		AudioController.SetCategoryVolume("Music",volume);
		
	}

	public void setSoundVolume(float volume)
	{
		user_setting.sound_volume = volume;
		AudioController.SetCategoryVolume("SFX",volume);
	}
	
	public float getMusicVolume()
	{
		// Falls back to 0.5, the constructor default, if user_setting has been set to null.
		if(user_setting != null)
		return user_setting.music_volume;
		else
		{
			return 0.5f;
		}
	}

	public float getSoundVolume()
	{
		if(user_setting != null)
			return user_setting.sound_volume;
		else
		{
			return 0.5f;
		}
	}
	
	public bool setSelectedPlaneId(int id)
	{//选中飞机，若没拥有该飞机则返回false
  		// A plane not in user_plane_info_list leaves selected_plane_id unchanged.
  		if(getUserPlane(id) != null)
		{
			selected_plane_id = id;
			return true;
		}
		else
		{
			return false;
		}

	}
	
	public int getSelectedPlaneId()
	{
		return selected_plane_id;
	}
	
	/// <summary>
	/// Always returns true. It adds the id and sends the unlock event only when the id is not
	/// already listed, so repeat calls send nothing.
	/// </summary>
	public bool unlockPlane(int plane_id)
	{
		//当前无此飞机则解锁
		foreach(int unlocked_plane_id in unlocked_plane_list)
		{
			if(plane_id == unlocked_plane_id)
			{
				return true;
			}
		}
		unlocked_plane_list.Add(plane_id);
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnUnlockPlaneEvent(plane_id));
		return true;
	}

	public bool isPlaneUnLocked(int plane_id)
	{
		foreach(int unlocked_plane_id in unlocked_plane_list)
		{
			if(plane_id == unlocked_plane_id)
			{
				return true;
			}
		}
		return false;
	}
	
	public bool refreshClassicHighestScore(float current_score)
	{
		// A score equal to the stored best also counts as a new best and returns true.
		if(current_score >= classic_highest_score )
		{
			classic_highest_score = current_score;
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public float getClassicHighestScore()
	{
		return classic_highest_score;
	}
	
	public bool refreshModernHighestScore(float current_score)
	{
		if(current_score >= modern_highest_score )
		{
			modern_highest_score = current_score;
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public float getModernHighestScore()
	{
		return modern_highest_score;
	}
	
	public string getPilotName()
	{
		return pilot_name;
	}
	
	public void setPilotName(string pilot_name)
	{
		this.pilot_name = pilot_name;
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangePilotNameEvent(pilot_name));
	}
	////////////////////////油量/////////////////////
	
	public float getFuelRatio()
	{//返回比例
		// Float division: fuel 30 over max 40 gives 0.75. A max_fuel of 0 gives Infinity, or NaN
		// when fuel is also 0, rather than an exception.
		return (float)fuel/max_fuel;
	}
	
	public int getUserFuel()
	{
		return fuel;
	}
	
	/// <summary>
	/// Stores fuel directly, with no cap or tank check, and reports the new total with OPState.NONE
	/// rather than a difference.
	/// </summary>
	public void setUserFuel(int fuel)//GameData要用到
	{
		this.fuel = fuel;
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeFuelEvent(AirStrike.OPState.NONE,fuel));
	}
	
	/// <summary>
	/// Adds first, then clamps to the active tank's max and reports only the amount that fitted.
	/// Example: fuel 80, max 100, add 30 gives 110, so real_changed = 100 - (110 - 30) = 20 and
	/// fuel ends at 100. If no tank is active, the starting tank from GameConfig is added through
	/// AddItem first. For a new fuel-tank item, AddItem also sets fuel and max_fuel to that tank's
	/// max.
	/// </summary>
	public int AddFuel(int fuel)
	{
		int real_changed = fuel;
		this.fuel += fuel;
		UserItemInfo user_item_info = getActiveItemByType(GameConfig.Instance.fuel_tank_item_type_id);
		if(user_item_info == null)
		{
			AddItem(GameConfig.Instance.init_fuel_tank_item_id,1);
			user_item_info = getActiveItemByType(GameConfig.Instance.fuel_tank_item_type_id);
		}
		ItemInfo fuel_tank = ItemConfig.Instance.GetItem(user_item_info.item_id);
		if(this.fuel > fuel_tank.max)
		{
			real_changed = fuel_tank.max - (this.fuel - fuel);
			this.fuel = fuel_tank.max;
		} 
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeFuelEvent(AirStrike.OPState.ADD,real_changed));
		return this.fuel;
	}
	
	/// <summary>
	/// Makes no change when the result would fall below the active tank's min, and returns that
	/// would-be amount instead. With fuel 10, min 5 and 8 subtracted, it returns 2. With no active
	/// tank it returns -fuel. On success it returns the fuel left.
	/// </summary>
	public int SubtractFuel(int subtracted_fuel)
	{
		UserItemInfo user_item_info = getActiveItemByType(GameConfig.Instance.fuel_tank_item_type_id);
		if(user_item_info == null)
		{
			Debug.Log("uii is null");
			return 0-fuel;
		}
		
		ItemInfo fuel_tank = ItemConfig.Instance.GetItem(user_item_info.item_id);
		if((fuel - subtracted_fuel) < fuel_tank.min)
		{//最小不能扣除到0
			return fuel - subtracted_fuel;
		}
		fuel -= subtracted_fuel;
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeFuelEvent(AirStrike.OPState.SUBTRACT,subtracted_fuel));
		return fuel;
	}
	
	
	//////////////////////分数///////////////////////
	public int getScore()
	{
		return score;
	}

	public void setScore(int score)
	{
		this.score = score;
	}
	
	public int addScore(int score)
	{
		this.score += score;
		return this.score;
	}
	
	public int initUserMaxFuel()
	{
		// Needs an active fuel tank, because the entry from getActiveItemByType is used with no
		// null check.
		UserItemInfo user_item_info = getActiveItemByType(GameConfig.Instance.fuel_tank_item_type_id);
		ItemInfo fuel_tank = ItemConfig.Instance.GetItem(user_item_info.item_id);
		max_fuel = fuel_tank.max;
		return fuel_tank.max;
	}
	
	public int getMaxFuel()
	{
		return max_fuel;
	}
	
	public int setMaxFuel(int max_fuel)
	{
		this.max_fuel = max_fuel;
		return this.max_fuel;
	}
	
	/// <summary>
	/// Returns whether the tank was below max. The fuel event tells listeners, such as the fuel
	/// gauge, the new amount.
	/// </summary>
	public bool fillUpTankMax()
	{//立刻充满油箱
		// Fuel above max_fuel is also set to max_fuel, and that case returns false.
		bool result;
		if(fuel < max_fuel)
		{
			result = true;
		}else{
			result = false;
		}
		setUserFuel(max_fuel);
		return result;
	}
	
	///////////////////////飞机//////////////////////////
	public void addUserPlane(int plane_id)
	{
		// Equips plane_id and marks every other owned plane unequipped. Only a plane not yet owned
		// is added, selected and given each missile in its config equipment. Adding an owned plane
		// just re-equips and selects it, with no missiles given. Unlike equipUserPlane, this sends
		// no equip event.
		bool is_new = true;
		for(int i=0;i<user_plane_info_list.Count;i++)
		{
			if(user_plane_info_list[i].plane_id == plane_id)
			{
				user_plane_info_list[i].status = UserPlaneStatus.Equipped;
				setSelectedPlaneId(plane_id);//同时选中
				is_new = false;
			}
			else
			{
				user_plane_info_list[i].status = UserPlaneStatus.UnEquipped;
			}
			
		}
		
		if(is_new)
		{//不存在则新增
			UserPlaneInfo new_plane_info = new UserPlaneInfo();
			new_plane_info.plane_id = plane_id;
			new_plane_info.status = UserPlaneStatus.Equipped;
			user_plane_info_list.Add(new_plane_info);
			setSelectedPlaneId(plane_id);
			PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(plane_id);
			for(int i = 0;i<plane_info.equipment_list.Count;i++)
			{
				if(plane_info.equipment_list[i].type.Equals("Missile"))
				{//是导弹则赠送导弹
					addUserMissile(plane_info.equipment_list[i].id,plane_info.equipment_list[i].num);
				}
			}
			
		}else{
			return ;
		}
	}
	
	public  UserPlaneInfo getUserPlane(int plane_id)
	{
		for(int i=0;i<user_plane_info_list.Count;i++)
		{
			if(user_plane_info_list[i].plane_id == plane_id)
			{
				return user_plane_info_list[i];
			}
		}
		return null;
	}
	
	///////////////////////导弹///////////////////////////
	public int addUserMissile(int missile_id,int num)
	{
		// Returns the new total for the missile. An ADD event carrying the added num goes out in
		// both branches.
		for(int i=0;i<user_missile_info_list.Count;i++)
		{
			if(user_missile_info_list[i].missile_id == missile_id)
			{
				///已有此导弹则增加
				user_missile_info_list[i].num += num;
				Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeMissileEvent(missile_id,AirStrike.OPState.ADD,num));
				return user_missile_info_list[i].num;
			}
		}
		
		//无此导弹则新增
		UserMissileInfo new_user_missile = new UserMissileInfo();
		new_user_missile.missile_id = missile_id;
		new_user_missile.num = num;
		user_missile_info_list.Add(new_user_missile);
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeMissileEvent(missile_id, AirStrike.OPState.ADD,num));
		return num;
	}
	
	/// <summary>
	/// Removes the entry when it reaches zero. Too few leaves the count as it is and returns the
	/// shortfall, so 3 held and 5 asked returns -2. A missile not held returns -num.
	/// </summary>
	public int subUserMissile(int missile_id,int num)
	{//扣除导弹数量
		
		for(int i=0;i<user_missile_info_list.Count;i++)
		{
			if(user_missile_info_list[i].missile_id == missile_id)
			{//已拥有该导弹
				if(user_missile_info_list[i].num >= num)
				{//扣除成功
					user_missile_info_list[i].num -= num;
					Game.Instance.EventMgr.SendEvent(new AirStrike.OnChangeMissileEvent(missile_id, AirStrike.OPState.SUBTRACT,num));
					if(user_missile_info_list[i].num == 0)
					{//为零则丢弃该导弹
						user_missile_info_list.RemoveAt(i);
						return 0;
					}else{
						return user_missile_info_list[i].num;
					}
				}else{
					//扣除失败
					return user_missile_info_list[i].num - num;
				}
			}
		}
		//无此导弹
		return 0-num;
	}
	
	public UserMissileInfo getUserMissile(int missile_id)
	{//获得拥有的导弹
		for(int i=0;i<user_missile_info_list.Count;i++)
		{
			if(user_missile_info_list[i].missile_id == missile_id)
			{
				return user_missile_info_list[i];
			}
		}
		return null;
	}
	
	public int getUserMissileNum(int missile_id)
	{
		// Missiles that are not held count as 0, so callers need no null check.
		UserMissileInfo user_missile_info = getUserMissile(missile_id);
		if(user_missile_info == null)
		{
			return 0;
		}else{
			return user_missile_info.num;
		}
		
	}
	
	public bool isUserPlaneLocked(int plane_id)
	{
		// Being in user_plane_info_list, that is owned, is what counts as unlocked here, not being
		// listed in unlocked_plane_list.
		foreach(UserPlaneInfo current_user_plane_info in user_plane_info_list)
		{
			if(current_user_plane_info.plane_id == plane_id)
			{
				return false;
			}
		}
		return true;
	}
	
	
	/////////////////////任务/////////////////////////
	public void equipUserPlane(int plane_id)
	{
		// An id that is not owned leaves every owned plane unequipped and sends no event.
		for(int i=0;i<user_plane_info_list.Count;i++)
		{
			if(user_plane_info_list[i].plane_id == plane_id)
			{
				user_plane_info_list[i].status = UserPlaneStatus.Equipped;
				setSelectedPlaneId(plane_id);//同时选中
			}
			else
			{
				user_plane_info_list[i].status = UserPlaneStatus.UnEquipped;
			}
			
		}
		// Sent once every plane's status is set, so listeners see the others unequipped too.
		if(getUserPlane(plane_id) != null)
		{
			Game.Instance.EventMgr.SendEvent(new AirStrike.OnEquipEvent(plane_id,UserPlaneStatus.Equipped));
		}
	}
	
	public void setSelectedPlayerMode(int player_mode)
	{
		selected_player_mode = player_mode;
	}
	
	public int getSelectedPlayerMode()
	{
		return selected_player_mode;
	}
	
	public void setSelectedLevel(int level_id)
	{
		selected_level_id = level_id;
	}
	
	public int getSelectedLevel()
	{
		return selected_level_id;
	}
	
	public int isUserLevelLocked(int level_id)
	{
		// Returns 0 or 1 rather than a bool, and levels not locked in the config return 0. For a
		// locked level, a score at or above a target other than -1 unlocks it as a side effect,
		// and the unlock event is sent again on each call. Otherwise the stored locked flag is
		// returned, or 1 when the level has no record. Example: target 500 and score 600 unlock
		// the level and return 0.
		LevelInfo level_info = LevelConfig.Instance.GetLevelInfo(level_id);
		if(level_info.locked==1)//目标关卡默认锁定
		{			
			if(instance.score >= level_info.locked_info.score 
					&& level_info.locked_info.score != -1)
			{//解锁前提为分数不低于目标分数，且目标分数不为-1
			
				unlockUserLevel(level_id);
			}
			for(int i = 0;i<user_level_info_list.Count;i++)
			{
				if(user_level_info_list[i].level_id == level_id)
				{
					return user_level_info_list[i].locked;
				}
			}
			return 1;
		}
		return 0;
	}
	
	public void unlockUserLevel(int level_id)
	{
		// The event goes out first. Then an existing record is cleared, or a new record is added
		// with locked and played both 0.
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnUnlockLevelEvent(level_id));
		for(int i = 0;i<user_level_info_list.Count;i++)
		{
			if(user_level_info_list[i].level_id == level_id)
			{
				user_level_info_list[i].locked = 0;
				return;
			}
		}
		UserLevelInfo new_user_level_info = new UserLevelInfo();
		new_user_level_info.level_id = level_id;
		new_user_level_info.locked = 0;
		new_user_level_info.played = 0;
		user_level_info_list.Add(new_user_level_info);

	}
	
	
	//////////////////////////补充弹药///////////////////////////////
	public void supplyMissiles()
	{
		// Example: two owned planes list missile 7 with counts 4 and 6, so the table holds 6. With
		// 2 held, 4 are added; at 6 or more, nothing changes.
		Hashtable plane_missile_list = new Hashtable();//已拥有飞机的所需导弹数表
		for(int i=0;i<user_plane_info_list.Count;i++)	
		{//各飞机获取内置枪支导弹数量
			PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(user_plane_info_list[i].plane_id);
			for(int j = 0;j<plane_info.equipment_list.Count;j++)
			{
				if(plane_info.equipment_list[j].type.Equals("Missile"))
				{
					int missile_id = plane_info.equipment_list[j].id;
					int missile_num= plane_info.equipment_list[j].num;
					
					if(plane_missile_list[missile_id] == null)
					{
						plane_missile_list[missile_id] = missile_num;
					}
					else if(missile_num > (int)plane_missile_list[missile_id])
					{//导弹类型相同，取最大值
						plane_missile_list[missile_id] = missile_num;
					}
					
				}
			}
		}
		foreach(DictionaryEntry item in plane_missile_list)
		{//补足各飞机武器
			int key = (int)item.Key;
			int num = (int)plane_missile_list[key];
			
			int subtracted = num - getUserMissileNum(key);
			if(subtracted > 0)
			{
				addUserMissile(key,subtracted);
			}
		}
	}
	
	/// <summary>
	/// Compares held counts with the number GameConfig recommends for each missile name.
	/// checkIfNeedSupplyMissile instead compares them with the plane's own equipment count. Both
	/// return true at the first missile that is short.
	/// </summary>
	public bool checkIfNeedSupplyAmmo(int plane_id)
	{
		PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(plane_id);
		for(int j = 0;j<plane_info.equipment_list.Count;j++)
		{
			if(plane_info.equipment_list[j].type.Equals("Missile"))
			{
				string plane_missile_name = plane_info.equipment_list[j].name;
				int recommended_num = GameConfig.Instance.getAmmoRecommendNum(plane_missile_name);
				if(UserData.Instance.getUserMissileNum(plane_info.equipment_list[j].id) < recommended_num)
				{//当导弹数量小于推荐数时
					return true;
				}
			}
		}
		return false;
	}
	
	public bool checkIfNeedSupplyMissile(int plane_id)
	{
		PlaneInfo plane_info = PlaneConfig.Instance.GetPlaneInfo(plane_id);
		for(int j = 0;j<plane_info.equipment_list.Count;j++)
		{
			if(plane_info.equipment_list[j].type.Equals("Missile"))
			{
				if(plane_info.equipment_list[j].num 
					> UserData.Instance.getUserMissileNum(plane_info.equipment_list[j].id))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	//////////////////////控制方面/////////////////////////
	
	public bool isJoystick()
	{
		return user_controller.isJoystick;
	}
	
	public void setJoystick(bool isJoystick)
	{
		user_controller.isJoystick = isJoystick;
	}
	
	public bool isInverse()
	{
		return user_controller.isInverse;
	}
	
	public void setInverse(bool isInverse)
	{
		user_controller.isInverse = isInverse;
	}
	
	public bool isSimpleControl()
	{
		return user_controller.isSimpleControl;
	}
	
	public void setSimpleControl(bool isSimpleControl)
	{
		user_controller.isSimpleControl = isSimpleControl;
	}
	
	
	///////////////////成就方面////////////////////////
	
	public bool isUserAchievementUnlocked(int achievement_id)
	{
		for(int i = 0;i<user_achievement_list.Count;i++)
		{
			if(user_achievement_list[i].achievement_id == achievement_id)
			{
				return user_achievement_list[i].isUnlocked;
			}
		}
		// An achievement with no record counts as locked.
		return false;
	}
	
	public void unlockUserAchievement(int achievement_id)
	{
		for(int i = 0;i<user_achievement_list.Count;i++)
		{
			if(user_achievement_list[i].achievement_id == achievement_id)
			{
				user_achievement_list[i].isUnlocked = true;
				return;
			}
		}
		// The first unlock adds a record that is already unlocked. Later calls find that record
		// and set the flag again.
		UserAchievement new_user_achievement = new UserAchievement();
		new_user_achievement.achievement_id = achievement_id;
		new_user_achievement.isUnlocked = true;
		user_achievement_list.Add(new_user_achievement);
	}
		
}
