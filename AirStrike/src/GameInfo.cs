/*
 * Plain serializable records for game configuration: items, bullets, levels with their unlock
 * requirements, in-app purchase offers and item prices. The classes have only public fields and no
 * methods. LevelInfo nests a LockedInfo, and ItemPrice nests a list of Price entries, so
 * serializing either record carries its nested data with it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

[Serializable]
public class ItemInfo{
	public int      id;
	public string   name;
	public string   desc;
	public int      type;
	public int      repeatable;
	public float    ratio;
	public int      max;
	public int      min;
	public UseFlag  useflag;
}

[Serializable]
public class BulletInfo{
	public int      id;
	public string   name;
	public string   desc;
	public int      damage;
}

[Serializable]
public class LockedInfo{
	public float    money;
	public int      score;
	public int      cash;
}

[Serializable]
public class LevelInfo{
	public int			id;
	public int		 	locked;
	public string       name;
	public string       title;
	public string       desc;
	public string		map;
	public string       intro;
	public int 			friend_num;
	public int			enemy_num;
	/// <summary>
	/// Groups the money, score and cash figures tied to unlocking this level, separate from the
	/// integer locked field.
	/// </summary>
	public LockedInfo   locked_info;
}

[Serializable]
public class IAPInfo{
	public int           itemprice_id;
	public string        name;
	public string        desc;
	public int           gold;
	public float         money;
	public string        gold_unit;
	public string        money_unit;				
	public float         usd;
	public int           consumable;
	public string        product_id;
}

[Serializable]
public class ItemPrice{
	public int           id;
	public int           item_id;
	public string        name;
	public List<Price>   price_list;
}
