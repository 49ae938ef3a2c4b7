/*
 * Loads nicknames for the current language from Nicknames.xml into a singleton Hashtable of id to
 * NicknameInfo, and draws random sets of distinct ids from it. Id 0 is reserved for the player and
 * is resolved from UserData instead of the table. Helpers turn id sets into separator-joined
 * strings and back, so a drawn set can be stored as text and read back later as a list of ints.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using System;
using System.Collections.Generic;

public class NicknameConfig
{
    public int nicknames_num = 0;
    public Hashtable nicknames = null;

    private static NicknameConfig instance = new NicknameConfig();
    public static NicknameConfig Instance
    {
        get
        {
            return instance;
        }
    }

    public bool Load()
    {

        // 读vfs文件
        string str = FXUtils.LoadConfig("Config/" + GameConfig.Instance.lang + "/Nicknames.xml");

        XmlDocument xml = new XmlDocument();
        xml.LoadXml(str);
        XmlNode all = xml.ChildNodes.Item(1);

        nicknames_num = all.ChildNodes.Count;
        nicknames = new Hashtable();
        for (int i = 0; i < all.ChildNodes.Count; i++)
        {
            XmlNode n = all.ChildNodes.Item(i);
            NicknameInfo ni = new NicknameInfo();

            ni.id = int.Parse(n.Attributes["Id"].Value);
            ni.name = n.Attributes["Name"].Value.ToString();

            nicknames.Add(ni.id, ni);
        }
        return true;
    }

    public NicknameInfo GetNicknameInfo(int nickname_id)
    {
        // 玩家自己的具体名字
        if (nickname_id == 0)
        {
            // A fresh entry is built on each call and never stored in the table, so it carries the
            // pilot name as it is at call time.
            NicknameInfo ni = new NicknameInfo();
            ni.id = 0;
            ni.name = UserData.Instance.getPilotName();
            return ni;
        }

        return (NicknameInfo)nicknames[nickname_id];
    }

    public Hashtable getRandomNicknames(int num)
    {
        Hashtable random_nickname_ht = new Hashtable();

        List<int> random_list = new List<int>();
        // Candidates are ids 1 through nicknames_num, so the file's ids must run contiguously from
        // 1 for every candidate to resolve.
        for (int i = 1; i <= nicknames_num; i++)
        {
            random_list.Add(i);
        }

        // Random.Range with int arguments excludes the upper bound, so FXUtils.Shuffle is applied
        // 10 to 99 times.
        int shuffle_times = UnityEngine.Random.Range(10, 100);
        for (int i = 0; i < shuffle_times; i++)
        {
            FXUtils.Shuffle(random_list);
        }

        // num must not exceed the candidate count, or random_list[i] throws. For example, with 5
        // nicknames and num 3, the result holds three distinct ids from 1..5, each mapped to its
        // name string.
        for (int i = 0; i < num; i++)
        {
            NicknameInfo ni = GetNicknameInfo(random_list[i]);
            random_nickname_ht[ni.id] = ni.name;
        }

        return random_nickname_ht;
    }

    public Hashtable getRandomOtherNicknames(Hashtable nickname_ht, int num)
    {
        Hashtable random_nickname_ht = new Hashtable();

        List<int> random_list = new List<int>();
        for (int i = 1; i <= nicknames_num; i++)
        {
            // Ids already present as int keys in nickname_ht are skipped, so the result shares no
            // id with it. The table from getRandomNicknames has keys of that kind.
            if (nickname_ht[i] == null)
            {
                random_list.Add(i);
            }
        }

        int shuffle_times = UnityEngine.Random.Range(10, 100);
        for (int i = 0; i < shuffle_times; i++)
        {
            FXUtils.Shuffle(random_list);
        }

        for (int i = 0; i < num; i++)
        {
            NicknameInfo ni = GetNicknameInfo(random_list[i]);
            random_nickname_ht[ni.id] = ni.name;
        }

        return random_nickname_ht;
    }

    public string HashtableKeyToString(Hashtable ht, string separator)
    {
        string[] keys = new string[ht.Count];

        int i = 0;
        foreach (DictionaryEntry de in ht)
        {
            keys[i] = de.Key.ToString();
            i++;
        }

        // Keys come out in Hashtable enumeration order, which is unspecified.
        return string.Join(separator, keys);
    }

    public List<int> StringToList(string input, string separator)
    {
        List<int> ids = new List<int>();

        // When the separator is present, the input is split on each character of the separator
        // individually. For example, "3,7" with "," gives [3, 7], and "5" gives [5]. An empty
        // piece, as in "3,,7", makes int.Parse throw.
        if (!string.IsNullOrEmpty(input) && input.Contains(separator))
        {
            string[] id_strings = input.Split(separator.ToCharArray());

            for (int i = 0; i < id_strings.Length; i++)
            {
                ids.Add(int.Parse(id_strings[i]));
            }
        }
        else if (input == null || input.Length == 0)
        {
            Debug.Log("input is null");
        }
        else
        {
            ids.Add(int.Parse(input));
        }

        return ids;
    }

    public string ListToString(List<int> list, string separator)
    {
        string[] ids = new string[list.Count];

        int i = 0;
        foreach (int id in list)
        {
            ids[i] = id.ToString();
            i++;
        }

        return string.Join(separator, ids);
    }
}
