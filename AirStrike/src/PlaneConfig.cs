/*
 * Loads planes for the current language from Planes.xml into a singleton Hashtable keyed by plane
 * id, each with a list of equipment entries read from its child elements. Lookups then work on
 * that table: stepping to neighbouring planes, filtering and grouping by country, and finding
 * equipment by id, type or name. Equipment of type Missile resolves through MissileConfig, which
 * must be loaded too.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PlaneConfig
{
    public int planes_num = 0;
    public Hashtable planes = null;

    private static PlaneConfig instance = new PlaneConfig();
    public static PlaneConfig Instance
    {
        get
        {
            return instance;
        }
    }

    public bool Load()
    {
        // 读vfs文件
        string str = FXUtils.LoadConfig("Config/" + GameConfig.Instance.lang + "/Planes.xml");

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(str);
        XmlNode all = xml.ChildNodes.Item(1);

        planes_num = all.ChildNodes.Count;
        planes = new Hashtable();
        for (int i = 0; i < all.ChildNodes.Count; i++)
        {
            XmlNode n = all.ChildNodes.Item(i);
            PlaneInfo pi = new PlaneInfo();

            pi.id = int.Parse(n.Attributes["Id"].Value);
            pi.name = n.Attributes["Name"].Value.ToString();
            pi.fullname = n.Attributes["FullName"].Value.ToString();
            pi.country = n.Attributes["Country"].Value.ToString();
            pi.desc = n.Attributes["Desc"].Value.ToString();
            pi.speed = int.Parse(n.Attributes["Speed"].Value);
            pi.mobility = int.Parse(n.Attributes["Mobility"].Value);
            pi.attack = int.Parse(n.Attributes["Attack"].Value);
            pi.defense = int.Parse(n.Attributes["Defense"].Value);

            pi.equipment_list = new List<Equipment>();
            for (int j = 0; j < n.ChildNodes.Count; j++)
            {
                XmlNode subn = n.ChildNodes.Item(j);
                Equipment et = new Equipment();
                et.type = subn.Attributes["Type"].Value.ToString();
                et.id = int.Parse(subn.Attributes["Id"].Value);
                et.num = int.Parse(subn.Attributes["Num"].Value);
                et.name = subn.Attributes["Name"].Value.ToString();
                pi.equipment_list.Add(et);
            }

            planes.Add(pi.id, pi);
        }
        return true;
    }

    public Hashtable GetPlanes()
    {
        return planes;
    }

    public PlaneInfo GetPlaneInfo(int plane_id)
    {
        return (PlaneInfo)planes[plane_id];
    }

    /// <summary>
    /// Returns the entry enumerated right after plane_id. It wraps to the first entry when plane_id
    /// is last or not present, and returns null only when the table is empty. The order is the
    /// Hashtable's enumeration order, which need not match the file's order.
    /// </summary>
    public PlaneInfo GetRightPlane(int plane_id)
    {
        PlaneInfo pi = null;
        bool right = false;
        foreach (DictionaryEntry de in planes)
        {
            // right is set on the iteration of the match, so this check fires on the following
            // entry and takes it.
            if (right)
            {
                pi = (PlaneInfo)de.Value;
                break;
            }

            if (((PlaneInfo)de.Value).id == plane_id)
            {
                right = true;
            }
        }

        if (pi == null)
        {
            foreach (DictionaryEntry de in planes)
            {
                pi = (PlaneInfo)de.Value;
                break;
            }
        }

        return pi;
    }

    /// <summary>
    /// Returns the entry enumerated just before plane_id. When plane_id comes first, pi stays null
    /// and the fallback walks to the last entry, wrapping around. When plane_id is absent, the
    /// first loop already ends on the last entry.
    /// </summary>
    public PlaneInfo GetLeftPlane(int plane_id)
    {
        PlaneInfo pi = null;

        foreach (DictionaryEntry de in planes)
        {
            if (((PlaneInfo)de.Value).id == plane_id)
            {
                break;
            }
            pi = (PlaneInfo)de.Value;
        }

        if (pi == null)
        {
            foreach (DictionaryEntry de in planes)
            {
                pi = (PlaneInfo)de.Value;
            }
        }

        return pi;
    }

    public MissileInfo getMissileInfoByEquipment(Equipment em)
    {
        return getMissileInfoByIdType(em.id, em.type);
    }

    public MissileInfo getMissileInfoByIdType(int id, string type)
    {
        // Only the "Missile" type resolves; every other type string returns null.
        switch (type)
        {
            case "Missile":
                return MissileConfig.Instance.GetMissileInfo(id);
            default:
                return null;
        }
    }

    public List<PlaneInfo> getPlanesByCountry(string country)
    {
        List<PlaneInfo> pic = new List<PlaneInfo>();

        foreach (DictionaryEntry de in planes)
        {
            PlaneInfo pi = (PlaneInfo)de.Value;
            if (pi.country.Equals(country))
            {
                pic.Add(pi);
            }
        }

        // Returns null rather than an empty list when no plane has that country, so callers must
        // check for null.
        if (pic.Count > 0)
        {
            return pic;
        }
        return null;
    }

    public List<string> getCountries()
    {
        List<string> countries = new List<string>();
        Hashtable ht = new Hashtable();
        foreach (DictionaryEntry de in planes)
        {
            PlaneInfo pi = (PlaneInfo)de.Value;
            // Using the country as a Hashtable key removes duplicates, and the resulting list
            // follows Hashtable enumeration order.
            ht[pi.country] = pi.country;
        }

        foreach (DictionaryEntry de in ht)
        {
            countries.Add(de.Key.ToString());
        }
        return countries;
    }

    public Equipment getEquipmentByIdAndType(int plane_id, int id, string type)
    {
        // All planes are scanned instead of indexing by plane_id. The first equipment matching
        // both id and the exact type string is returned. Null covers both an unknown plane and no
        // match.
        foreach (DictionaryEntry de in planes)
        {
            PlaneInfo pi = (PlaneInfo)de.Value;
            if (pi.id == plane_id)
            {
                for (int i = 0; i < pi.equipment_list.Count; i++)
                {
                    if (pi.equipment_list[i].id == id && pi.equipment_list[i].type.Equals(type))
                    {
                        return pi.equipment_list[i];
                    }
                }
            }
        }
        return null;
    }

    public Equipment getEquipmentByPlaneIdAndName(int plane_id, string equipment_name)
    {
        foreach (DictionaryEntry de in planes)
        {
            PlaneInfo pi = (PlaneInfo)de.Value;
            if (pi.id == plane_id)
            {
                for (int i = 0; i < pi.equipment_list.Count; i++)
                {
                    // The name match is exact and case-sensitive, and the first equipment with
                    // that name wins.
                    if (pi.equipment_list[i].name.Equals(equipment_name))
                    {
                        return pi.equipment_list[i];
                    }
                }
            }
        }
        return null;
    }
}
