/*
 * Loads the level list for the current language from Levels.xml into a singleton Hashtable keyed
 * by level id, and answers lookups from that table. Load must run before GetLevels or
 * GetLevelInfo, because the table stays null until then. Each child of the root becomes one
 * LevelInfo. Locked levels also read their unlock requirements from their first child element.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

public class LevelConfig
{
    public int levels_num = 0;
    public Hashtable levels = null;

    private static LevelConfig instance = new LevelConfig();
    public static LevelConfig Instance
    {
        get
        {
            return instance;
        }
    }

    public bool Load()
    {

        // 读vfs文件
        string str = FXUtils.LoadConfig("Config/" + GameConfig.Instance.lang + "/Levels.xml");

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(str);
        // The document's second top-level node is taken as the root, so the file needs one node,
        // such as an XML declaration, ahead of it.
        XmlNode all = xml.ChildNodes.Item(1);

        levels_num = all.ChildNodes.Count;
        levels = new Hashtable();
        for (int i = 0; i < all.ChildNodes.Count; i++)
        {
            XmlNode n = all.ChildNodes.Item(i);
            LevelInfo _li = new LevelInfo();

            _li.id = int.Parse(n.Attributes["Id"].Value);
            _li.locked = int.Parse(n.Attributes["Locked"].Value);
            _li.name = n.Attributes["Name"].Value.ToString();
            _li.title = n.Attributes["Title"].Value.ToString();
            _li.desc = n.Attributes["Desc"].Value.ToString();
            _li.map = n.Attributes["Map"].Value.ToString();
            _li.intro = n.Attributes["Intro"].Value.ToString();
            _li.friend_num = int.Parse(n.Attributes["FriendNum"].Value);
            _li.enemy_num = int.Parse(n.Attributes["EnemyNum"].Value);
            // Only levels with Locked above zero read their first child element; for all other
            // levels, locked_info is left unset.
            if (_li.locked > 0)
            {
                _li.locked_info = new LockedInfo();
                XmlNode subn = n.ChildNodes.Item(0);
                _li.locked_info.cash = int.Parse(subn.Attributes["Cash"].Value);
                _li.locked_info.money = float.Parse(subn.Attributes["Money"].Value, System.Globalization.CultureInfo.InvariantCulture);
                _li.locked_info.score = int.Parse(subn.Attributes["Score"].Value);
            }
            // Hashtable.Add throws ArgumentException when an Id repeats, so each level id must be
            // unique.
            levels.Add(_li.id, _li);
        }
        return true;
    }

    public Hashtable GetLevels()
    {
        return levels;
    }

    public LevelInfo GetLevelInfo(int level_id)
    {
        // For an id that was never loaded, the Hashtable indexer yields null.
        return (LevelInfo)levels[level_id];
    }
}
