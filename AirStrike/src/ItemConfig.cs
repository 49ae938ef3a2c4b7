/*
 * Reads item definitions from the language's Items.xml into a hashtable keyed by item id, then
 * answers lookups by id or by use flag. Load must run first: until it does, items is null and both
 * lookups throw. Each Load builds a new table, replacing any earlier one.
 */
using AirStrike;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ItemConfig
{
	public static ItemConfig Instance { get; } = new ItemConfig();

	public int items_num;
    public Hashtable items;


	/// <summary>
	/// Same layout as the other configs. A duplicate Id makes Add throw. UseFlag is cast from an
	/// int without a range check.
	/// </summary>
	public bool Load()
    {
        string filePath = "Config/" + GameConfig.Instance.lang + "/Items.xml";
        string xml_str = FXUtils.LoadConfig(filePath);

        XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xml_str);
        
        // 子节点列表
        XmlNode root = doc.ChildNodes.Item(1);
        // This counts every child node of the root and is set before parsing, so it can differ
        // from items.Count if parsing throws partway.
        items_num = root.ChildNodes.Count;
        items = new Hashtable();

        for (int i = 0 ; i < root.ChildNodes.Count; i++)
        {
            XmlNode node = root.ChildNodes.Item(i);
            ItemInfo ii = new ItemInfo();

            ii.id = int.Parse(node.Attributes["Id"].Value);
            ii.name = node.Attributes["Name"].Value.ToString();
            ii.desc = node.Attributes["Desc"].Value.ToString();
            ii.type = int.Parse(node.Attributes["Type"].Value);
            ii.repeatable = int.Parse(node.Attributes["Repeatable"].Value);
            // Parsing with the invariant culture makes a point the decimal separator, whatever the
            // device's language.
            ii.ratio = float.Parse(node.Attributes["Ratio"].Value, System.Globalization.CultureInfo.InvariantCulture);
            ii.max = int.Parse(node.Attributes["Max"].Value);
            ii.min = int.Parse(node.Attributes["Min"].Value);
            ii.useflag = (UseFlag)(int.Parse(node.Attributes["UseFlag"].Value));

            items.Add(ii.id, ii);
        }
        return true;
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public ItemInfo GetItem(int item_id)
    {
        return (ItemInfo) items[item_id];
    }

    // get all plane items using this flag
    public List<ItemInfo> getItemListByUseFlag(UseFlag use_flag)
    {
        List<ItemInfo> item_list = new List<ItemInfo>();
        // Hashtable order is not defined, so the returned list comes out in arbitrary order, and
        // it is empty when no item has the flag.
        foreach(DictionaryEntry de in items) {
            ItemInfo ii = (ItemInfo) de.Value;
            if(ii.useflag == use_flag )
            {
                item_list.Add(ii);
            }
        }
        return item_list;
    }
}
