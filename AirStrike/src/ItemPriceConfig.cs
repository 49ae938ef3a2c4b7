/*
 * Loads item prices from the language-specific ItemPrices.xml into a table keyed by price id, each
 * with one Price per child element. It then looks up an item's price for a given currency unit.
 * Load must run before any lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One way to pay for an item: the amount, its unit, and the Num value read from the same element.
/// </summary>
public class Price
{
    public float price ;
    public string price_unit ;
    public int num ; 
}

public class ItemPriceConfig
{
    public static ItemPriceConfig Instance { get; } = new ItemPriceConfig();

    public int itemprices_num;
    public Hashtable itemprices;

    public bool Load()
    {

        string filePath = "Config/" + GameConfig.Instance.lang + "/ItemPrices.xml";
        string xml_str = FXUtils.LoadConfig(filePath);

        XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xml_str);

        // 子节点列表
        XmlNode root = doc.ChildNodes.Item(1);
        itemprices_num = root.ChildNodes.Count;
        itemprices = new Hashtable();

        for (int i = 0 ; i < root.ChildNodes.Count; i++)
        {
            XmlNode node = root.ChildNodes.Item(i);
            ItemPrice ip = new ItemPrice();

            ip.id = int.Parse(node.Attributes["Id"].Value);
            ip.item_id = int.Parse(node.Attributes["ItemId"].Value);
            ip.name = node.Attributes["Name"].Value.ToString();
            ip.price_list = new List<Price>();

            // Every child of an item element must carry Price, Unit and Num. Price is parsed with
            // a point for decimals, whatever the device language.
            for(int j = 0 ; j < node.ChildNodes.Count ; j++)
            {
                XmlNode node_inner = node.ChildNodes.Item(j);
                Price pn = new Price();
                pn.price = float.Parse(node_inner.Attributes["Price"].Value, System.Globalization.CultureInfo.InvariantCulture);
                pn.price_unit = node_inner.Attributes["Unit"].Value.ToString();
                pn.num = int.Parse(node_inner.Attributes["Num"].Value);

                ip.price_list.Add(pn);
            }

            itemprices.Add(ip.id, ip);
        }
        return true;

    }

    public ItemPrice getItemPrice(int id)
    {
        return (ItemPrice) itemprices[id];
    }

    /// <summary>
    /// Returns the first price in file order whose unit matches exactly. It returns null when the
    /// unit is absent or the id is unknown, and only the unknown id is logged.
    /// </summary>
    public Price getPriceByIdAndUnit(int id , string price_unit)
    {
        ItemPrice ip = getItemPrice(id);
        if(ip != null) {
            for(int i = 0; i < ip.price_list.Count ; i ++)
            {
                if(ip.price_list[i].price_unit.Equals(price_unit)){
                    return ip.price_list[i];
                }
            }
        } else {
            UnityEngine.Debug.Log("ItemPrice is null");
        }
        return null; 
    }
 
}
