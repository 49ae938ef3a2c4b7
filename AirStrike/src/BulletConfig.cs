/*
 * Loads bullet definitions from the language-specific Bullets.xml into a table keyed by id, which
 * GetBulletInfo reads; Load must run before any lookup.
 */
using AirStrike;
using System.Collections;
using System.Xml;
using UnityEngine;

public class BulletConfig
{
	public static BulletConfig Instance { get; } = new BulletConfig();

	public int bullets_num;
	public Hashtable bullets;

	public bool Load()
    {
        string filePath = "Config/" + GameConfig.Instance.lang + "/Bullets.xml";
        string xml_str = FXUtils.LoadConfig(filePath);

        XmlDocument doc = new System.Xml.XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xml_str);
        
        // 子节点列表
        XmlNode root = doc.ChildNodes.Item(1);
        // The root is the document's second top-level node, so exactly one node, such as an XML
        // declaration, must come first.
        bullets_num = root.ChildNodes.Count;
        bullets = new Hashtable();

        for (int i = 0 ; i < root.ChildNodes.Count; i++)
        {
            XmlNode node = root.ChildNodes.Item(i);
            BulletInfo bi = new BulletInfo();

            bi.id = int.Parse(node.Attributes["Id"].Value);
            bi.name = node.Attributes["Name"].Value.ToString();
            bi.desc = node.Attributes["Desc"].Value.ToString();
            bi.damage = int.Parse(node.Attributes["Damage"].Value);

            // A repeated Id makes Add throw, as does a missing attribute or a non-numeric Id or
            // Damage, stopping the load.
            bullets.Add(bi.id, bi);
        }
        return true;
    }

    public BulletInfo GetBulletInfo(int bullet_id)
    {
        return (BulletInfo) bullets[bullet_id];
    }
}
