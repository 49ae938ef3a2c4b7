/*
 * Loads plane prices for the current language from PlanePrices.xml into a singleton Hashtable
 * keyed by plane id. Each entry holds an item price id and a list of prices by unit. Load must run
 * before any lookup. Lookups go by plane id, by item price id through a scan, or by plane plus
 * unit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Pricing for one plane as read from one element of PlanePrices.xml; price_list keeps that
/// element's children in file order.
/// </summary>
public class PlanePrice
{
    public int plane_id;
    public int itemprice_id;
    public List<Price> price_list;
}

public class PlanePriceConfig
{
    public int planeprices_num = 0;
    public Hashtable planeprices = null;

    private static PlanePriceConfig instance = new PlanePriceConfig();
    public static PlanePriceConfig Instance
    {
        get
        {
            return instance;
        }
    }

    public bool Load()
    {
        // 读vfs文件
        string str = FXUtils.LoadConfig("Config/" + GameConfig.Instance.lang + "/PlanePrices.xml");

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(str);
        XmlNode all = xml.ChildNodes.Item(1);

        planeprices_num = all.ChildNodes.Count;
        planeprices = new Hashtable();
        for (int i = 0; i < all.ChildNodes.Count; i++)
        {
            XmlNode n = all.ChildNodes.Item(i);
            PlanePrice pp = new PlanePrice();

            pp.plane_id = int.Parse(n.Attributes["PlaneId"].Value);
            pp.itemprice_id = int.Parse(n.Attributes["ItemPriceId"].Value);
            pp.price_list = new List<Price>();
            for (int j = 0; j < n.ChildNodes.Count; j++)
            {
                XmlNode subn = n.ChildNodes.Item(j);
                Price pc = new Price();
                pc.price = float.Parse(subn.Attributes["Price"].Value, System.Globalization.CultureInfo.InvariantCulture);
                pc.price_unit = subn.Attributes["Unit"].Value.ToString();
                pc.num = int.Parse(subn.Attributes["Num"].Value);
                pp.price_list.Add(pc);
            }
            // Keying by plane_id allows one price entry per plane, and a repeated PlaneId makes
            // Hashtable.Add throw.
            planeprices.Add(pp.plane_id, pp);
        }
        return true;
    }

    public PlanePrice getPlanePrice(int plane_id)
    {
        return (PlanePrice)planeprices[plane_id];
    }

    /// <summary>
    /// A linear scan that returns the first entry with a matching itemprice_id in enumeration
    /// order, or null.
    /// </summary>
    public PlanePrice getPlanePriceByItemPriceId(int itemprice_id)
    {
        foreach (DictionaryEntry de in planeprices)
        {
            PlanePrice pp = (PlanePrice)de.Value;
            if (pp.itemprice_id == itemprice_id)
            {
                return pp;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when the plane has no price entry, which is also logged, and when none of its
    /// prices uses price_unit. The unit comparison is exact and case-sensitive.
    /// </summary>
    public Price getPriceByPlaneAndUnit(int plane_id, string price_unit)
    {
        PlanePrice pp = getPlanePrice(plane_id);
        if (pp != null)
        {
            for (int i = 0; i < pp.price_list.Count; i++)
            {
                if (pp.price_list[i].price_unit.Equals(price_unit))
                {
                    return pp.price_list[i];
                }
            }
        }
        else
        {
            Debug.Log("PlanePrice is null");
        }

        return null;
    }

}
