/*
 * Loads missiles for the current language from Missiles.xml into a singleton Hashtable keyed by
 * missile id. Each missile's child elements are parsed into a list of prices, one per unit. Load
 * must run before any lookup. Lookups go by missile id directly, by item price id through a scan,
 * or by missile id plus price unit.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissileConfig
{
    public int missiles_num = 0;
    public Hashtable missiles = null;

    private static MissileConfig instance = new MissileConfig();
    public static MissileConfig Instance
    {
        get
        {
            return instance;
        }
    }

    public bool Load()
    {

        // 读vfs文件
        string str = FXUtils.LoadConfig("Config/" + GameConfig.Instance.lang + "/Missiles.xml");

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(str);
        XmlNode all = xml.ChildNodes.Item(1);

        missiles_num = all.ChildNodes.Count;
        missiles = new Hashtable();
        for (int i = 0; i < all.ChildNodes.Count; i++)
        {
            XmlNode n = all.ChildNodes.Item(i);
            MissileInfo mi = new MissileInfo();

            mi.id = int.Parse(n.Attributes["Id"].Value);
            mi.name = n.Attributes["Name"].Value.ToString();
            mi.desc = n.Attributes["Desc"].Value.ToString();
            mi.damage = int.Parse(n.Attributes["Damage"].Value);
            mi.itemprice_id = int.Parse(n.Attributes["ItemPriceId"].Value);
            mi.price_list = new List<Price>();
            for (int j = 0; j < n.ChildNodes.Count; j++)
            {
                XmlNode subn = n.ChildNodes.Item(j);
                Price pc = new Price();
                // InvariantCulture makes a decimal point parse the same way under every device
                // locale, so "0.99" gives 0.99 even where commas mark decimals.
                pc.price = float.Parse(subn.Attributes["Price"].Value, System.Globalization.CultureInfo.InvariantCulture);
                pc.price_unit = subn.Attributes["Unit"].Value.ToString();
                pc.num = int.Parse(subn.Attributes["Num"].Value);
                mi.price_list.Add(pc);
            }
            missiles.Add(mi.id, mi);
        }
        return true;
    }

    public MissileInfo GetMissileInfo(int missile_id)
    {
        return (MissileInfo)missiles[missile_id];
    }

    /// <summary>
    /// Scans every missile and returns the first whose itemprice_id matches, in Hashtable
    /// enumeration order, or null when none does.
    /// </summary>
    public MissileInfo getMissileInfoByItemPriceId(int itemprice_id)
    {
        foreach (DictionaryEntry de in missiles)
        {
            MissileInfo mi = (MissileInfo)de.Value;
            if (mi.itemprice_id == itemprice_id)
            {
                return mi;
            }
        }

        return null;
    }

    public Price GetMissilePriceByUnit(int missile_id, string unit)
    {
        // missile_id must exist: an unknown id leaves mi null, and the loop below dereferences it.
        MissileInfo mi = GetMissileInfo(missile_id);
        for (int i = 0; i < mi.price_list.Count; i++)
        {
            // The unit match is an exact, case-sensitive string comparison. The first price with
            // that unit wins, and null means the missile has no price in that unit.
            if (mi.price_list[i].price_unit.Equals(unit))
            {
                return mi.price_list[i];
            }
        }
        return null;
    }
}
