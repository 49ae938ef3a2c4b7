/*
 * Tracks the battle in progress and a bounded history of finished battles, and turns the current
 * battle's kill records into ranked, scored results. One shared instance holds a single current
 * BattleInfo that every method reads or changes. During play, survivor counts go down, kill
 * records are appended, and pilot nickname ids move in and out of comma-joined pools. Afterwards,
 * getSummaryResult builds per-pilot rows from the records and payoutResult credits the user.
 * pushCurrentToHistory files the current battle and starts a fresh one, while config singletons
 * supply plane countries, nicknames and reward rates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleData 
{
    /// <summary>
    /// The setter is public so GameData.ReadBattleData can swap in the copy it loads from disk.
    /// </summary>
    public static BattleData Instance { get; set;} = new BattleData();

    public List<BattleInfo>  battle_history_list;
    public BattleInfo  current_battle_info_battletype_1;
    /// <summary>
    /// Once the history holds this many battles, each push drops the oldest before adding, so the
    /// count never passes 32.
    /// </summary>
    public int max_size_of_history = 32; // 32 battle history

    /// <summary>
    /// Starts with no history and an empty current battle whose record list is ready for
    /// addBattleRecordInfo.
    /// </summary>
    private BattleData() {
        battle_history_list = new List<BattleInfo>() ;
        initCurrentBattleInfo();
    }

    // in singleton mode
    // there is only one current battle info when battle is on toger with battle record
    public void initCurrentBattleInfo()
    {
        current_battle_info_battletype_1 = new BattleInfo(); // new current battle info
        current_battle_info_battletype_1.battle_record_list = new List<BattleRecordInfo>() ;
    }

    /// <summary>
    /// Files the current battle at the end of the history and gives the next battle a fresh object.
    /// Example: with 32 entries stored, entry 0 is removed, the current battle becomes entry 31,
    /// and the count stays 32. Because a new object replaces the current one, later records never
    /// change a filed battle.
    /// </summary>
    public void pushCurrentToHistory() 
    {
        // drop the battle history list when count of history is more than max_size_of_history
        if(battle_history_list.Count >= max_size_of_history){
            battle_history_list.RemoveAt(0) ; // drop the first one
        }
        battle_history_list.Add(current_battle_info_battletype_1);
        initCurrentBattleInfo(); // re-new the current battle info
    }

    /// <summary>
    /// battle_type is not used: every call returns the one current battle, whatever type is asked
    /// for.
    /// </summary>
    public BattleInfo getCurrentBattleInfo(BattleType battle_type = BattleType.Skirmish)
    {
        return current_battle_info_battletype_1 ;
    }


    /// <summary>
    /// Replaces the current battle outright, so later record, survivor and nickname calls act on
    /// the passed object and its own record list.
    /// </summary>
    public void setCurrentBattleInfo(BattleInfo battle_info) 
    {
        current_battle_info_battletype_1 = battle_info ;
    }

    public void addBattleRecordInfo(BattleRecordInfo bri)
    {
        current_battle_info_battletype_1.battle_record_list.Add( bri );
    }

    // return current reminder num
    public int subtractFriendEnemy(string tag)
    {
         // Only the exact tags "Player" and "Enemy" change a count. Any other tag leaves both
         // counts alone and returns 0. Counts are not clamped, so they can go below zero.
         if(tag.Equals("Player")) {
            current_battle_info_battletype_1.friend_survival--;
            return current_battle_info_battletype_1.friend_survival;
        } else if(tag.Equals("Enemy")){
            current_battle_info_battletype_1.enemy_survival-- ;
            return current_battle_info_battletype_1.enemy_survival;
        }
        return 0;
    }

    public string  checkWhoWin()
    {
        // Enemy survivors are checked first, so when both sides are at or below zero the result is
        // "Player". While both sides still have planes, an empty string means no winner yet.
        if(current_battle_info_battletype_1.enemy_survival <= 0 ) {
            return "Player";
        } else if(current_battle_info_battletype_1.friend_survival <= 0 ) {
            return "Enemy";
        } else if(current_battle_info_battletype_1.friend_survival <=0 && current_battle_info_battletype_1.enemy_survival <= 0 ) {
            if(current_battle_info_battletype_1.friend_survival >= current_battle_info_battletype_1.enemy_survival) {
                return "Player";
            } else {
                return "Enemy";
            }
        }
        return string.Empty;
    }


    public bool shouldPlaneBeShoot(string plane_name)
    {
        // The user's plane, recognized by a name matching Fighter<digits>User, is protected while
        // friend plus enemy survivors exceed last_count_allow_enemy_kill_user_plane. Example with
        // the limit of 10: 6 friends and 5 enemies give 11, so it returns false; at 10 survivors
        // it returns true. Any other plane can always be shot.
        if(GameConfig.Instance.isPlaneUserByName(plane_name) && Instance.getCurrentBattleInfo(BattleType.Skirmish).friend_survival + Instance.getCurrentBattleInfo(BattleType.Skirmish).enemy_survival > GameConfig.Instance.last_count_allow_enemy_kill_user_plane) {
            return false;
        }
        return true;
    }

    // tag : Player/Enemy
    public void InsertNickname(int nickname_id , string tag)
    {
        // Both pools are stored as comma-joined id strings, so each insert parses the pool,
        // appends the id at the end and joins it back. A null or empty pool starts a new list.
        // Duplicates are not checked, and tags other than "Enemy" and "Player" change nothing.
        switch (tag) {
            case "Enemy":  
                List<int> enemy_nickname_whole_id_list;
                string enemy_nickname_ids =  Instance.getCurrentBattleInfo(BattleType.Skirmish).enemy_nickname_ids;
                if(enemy_nickname_ids != null && enemy_nickname_ids.Length > 0) {
                    enemy_nickname_whole_id_list = NicknameConfig.Instance.StringToList(enemy_nickname_ids, ",");
                } else {
                    enemy_nickname_whole_id_list = new List<int>();
                }
                
                enemy_nickname_whole_id_list.Add(nickname_id);
                current_battle_info_battletype_1.enemy_nickname_ids = NicknameConfig.Instance.ListToString(enemy_nickname_whole_id_list, ",");
                break;
            case "Player":   
                List<int> friend_nickname_whole_id_list;
                string friend_nickname_ids = Instance.getCurrentBattleInfo(BattleType.Skirmish).friend_nickname_ids;
                if(friend_nickname_ids != null && friend_nickname_ids.Length > 0) {
                    friend_nickname_whole_id_list = NicknameConfig.Instance.StringToList(friend_nickname_ids, ",");
                } else {
                    friend_nickname_whole_id_list = new List<int>();
                }
                
                friend_nickname_whole_id_list.Add(nickname_id);
                current_battle_info_battletype_1.friend_nickname_ids = NicknameConfig.Instance.ListToString(friend_nickname_whole_id_list, ",");
                break;          
            default:
                break;
        } 
    }


    // return nickname_id
    // tag : Player,Enemy
    public int GetAndRemoveRandomNickname(string tag)
    {
        // Stays 0 for a tag other than "Enemy" or "Player", and then no pool changes.
        int nickname_id = 0;
        switch (tag) {
            case "Enemy":
                string enemy_nickname_ids = Instance.getCurrentBattleInfo(BattleType.Skirmish).enemy_nickname_ids;
                List<int> enemy_nickname_whole_id_list = NicknameConfig.Instance.StringToList(enemy_nickname_ids, ",");
                FXUtils.Shuffle(enemy_nickname_whole_id_list); // shuff the pool once more
                // The parsed pool must hold at least one id, since element 0 is read. After
                // shuffling, the first id is the random pick, and only the rest are written back,
                // so the picked id leaves the pool.
                int first_enemy_nickname_id = enemy_nickname_whole_id_list[0];
                enemy_nickname_whole_id_list.RemoveAt(0) ;
                nickname_id = first_enemy_nickname_id;
                
                Instance.getCurrentBattleInfo(BattleType.Skirmish).enemy_nickname_ids = NicknameConfig.Instance.ListToString(enemy_nickname_whole_id_list, ",");
                break;
            case "Player":
                string friend_nickname_ids = Instance.getCurrentBattleInfo(BattleType.Skirmish).friend_nickname_ids;
                List<int> friend_nickname_whole_id_list = NicknameConfig.Instance.StringToList(friend_nickname_ids, ",");
                FXUtils.Shuffle(friend_nickname_whole_id_list); // shuff the pool once more
                int first_friend_nickname_id = friend_nickname_whole_id_list[0];
                friend_nickname_whole_id_list.RemoveAt(0) ;
                nickname_id = first_friend_nickname_id;
                
                Instance.getCurrentBattleInfo(BattleType.Skirmish).friend_nickname_ids = NicknameConfig.Instance.ListToString(friend_nickname_whole_id_list, ",");
                break;          
            default:
                break;
        } 
        return nickname_id;
    }


    // Enemy : + 魔鬼战士 : 1 -> 魔鬼战士  , 
     public string  extractNickname(string input)
     {
        // Returns an empty string for null or empty input. When FXUtils.extractNumberFromString at
        // index 2 yields zero or more, that value is used as a nickname id and its configured name
        // is returned; otherwise the input comes back unchanged.
        if(input != null && input.Length > 0) {
            int nickname_id = FXUtils.extractNumberFromString(input, 2);
            // input name is normal
            if( nickname_id >= 0) {
                NicknameInfo nni = NicknameConfig.Instance.GetNicknameInfo(nickname_id);
                return nni.name;
            }
            return input;
        }
        return string.Empty;
     }

     // get pilot country from nickname_id
     public string  CountryOfNicknameId(int nickname_id)
     {
        // The original enemy pool is checked before the friend pool, so an id in both gets an
        // enemy country. An enemy pilot gets the first country from getCountries that differs from
        // the user's plane country. A friendly pilot gets the user's plane country, found in the
        // same list. An id in neither pool, or with no matching country, gives an empty string.
        List<int>  origin_enemy_nickname_id_list = NicknameConfig.Instance.StringToList( current_battle_info_battletype_1.origin_enemy_nickname_ids, ",") ;
        foreach(int i in origin_enemy_nickname_id_list) {
            if(nickname_id == i) {
                // find another country , while user's country is not in this list
                List<string>  all_countries = PlaneConfig.Instance.getCountries();
                PlaneInfo pi_user = PlaneConfig.Instance.GetPlaneInfo(current_battle_info_battletype_1.plane_id);
                foreach(string country in all_countries) {
                    if( ! pi_user.country.Equals(country)) {
                        return country ;
                    }
                }
            }
        }

        List<int>  origin_friend_nickname_id_list = NicknameConfig.Instance.StringToList(current_battle_info_battletype_1.origin_friend_nickname_ids, ",");
        foreach(int i in origin_friend_nickname_id_list) {
            if(nickname_id == i) {
                // find user's contry
                List<string>  all_countries = PlaneConfig.Instance.getCountries();
                PlaneInfo pi_user = PlaneConfig.Instance.GetPlaneInfo(current_battle_info_battletype_1.plane_id);
                foreach(string country in all_countries) {
                    if( pi_user.country.Equals(country)) {
                        return country ;
                    }
                }
            }
        }
        return string.Empty;
     }


     // battle_record_list => the battle_result_list
     public List<BattleResultInfo>  getSummaryResult(string win_country)
     {
        
        Hashtable nickname_hash = new Hashtable();
        List<BattleResultInfo> bri_list = new List<BattleResultInfo>() ;
        BattleInfo current_battle_info = Instance.getCurrentBattleInfo(BattleType.Skirmish);
        List<BattleRecordInfo> battle_record_list = current_battle_info.battle_record_list;
        // The original pools, not the shrinking ones GetAndRemoveRandomNickname leaves, decide who
        // gets a result row.
        List<int> origin_friend_nickname_id_list = NicknameConfig.Instance.StringToList(current_battle_info.origin_friend_nickname_ids, ",");
        List<int> origin_enemy_nickname_id_list = NicknameConfig.Instance.StringToList(current_battle_info.origin_enemy_nickname_ids, ",");


        // make up origin_friend / origin_enemy to bri_list , make index for nickname_id
        Hashtable origin_nickname_ht = new Hashtable();
        foreach(int nickname_id in origin_friend_nickname_id_list)
        {
            // Hashtable.Add throws on a repeated key, so an id may appear only once across both
            // original pools together.
            origin_nickname_ht.Add(nickname_id , nickname_id) ;
        }
        foreach(int nickname_id in origin_enemy_nickname_id_list)
        {
            origin_nickname_ht.Add(nickname_id , nickname_id) ;
        }
        foreach(DictionaryEntry de in origin_nickname_ht)
        {
            // create a new
            BattleResultInfo bri = new BattleResultInfo();
            bri.nickname_id = (int)de.Key;
            bri.plane_id = 0 ;
            bri.kill = 0 ;
            bri.die = 0 ;
            bri.reward = 0 ;               
            bri.score = 0 ;                
            bri.bonus = 0 ;
            bri.country = string.Empty;
            bri.tag = string.Empty ;
            bri.win = 0 ;
            bri_list.Add(bri);
        }
        // make index nickname map to bri_list to self
        for(int i = 0 ; i < bri_list.Count ; i++) {
            // The table's values now become row positions, so a nickname id maps straight to its
            // row in bri_list.
            origin_nickname_ht[bri_list[i].nickname_id] = i ;
        }

        for(int i = 0 ; i < battle_record_list.Count ; i ++ )
        {

            int killer_num , death_num ,killer_nickname_id,death_nickname_id  ;
            string killer_country = string.Empty ;
            string death_country = string.Empty ;
            // Index 1 of a plane's name is read as its plane id and index 2 as its pilot nickname
            // id. A plane id of zero or less leaves that country empty.
            killer_num = FXUtils.extractNumberFromString(battle_record_list[i].killer_name , 1) ; // index is 1
            death_num = FXUtils.extractNumberFromString(battle_record_list[i].death_name , 1) ;
            if( killer_num > 0) {
                PlaneInfo pi = PlaneConfig.Instance.GetPlaneInfo(killer_num);
                killer_country = pi.country;
            }
            if( death_num > 0) {
                PlaneInfo pi = PlaneConfig.Instance.GetPlaneInfo(death_num);
                death_country = pi.country;
            }
   
            killer_nickname_id = FXUtils.extractNumberFromString(battle_record_list[i].killer_name , 2) ; // index is 2
            death_nickname_id = FXUtils.extractNumberFromString(battle_record_list[i].death_name , 2) ;

            if(killer_nickname_id >= 0){
                // Any nickname id of zero or more found in a record must be in the original pools;
                // a missing id gives null from the table, and the cast to int throws.
                int index = (int)origin_nickname_ht[killer_nickname_id] ;
                bri_list[index].country = killer_country; // since he can kill somebody , country is sure there.
                // A record whose killer and victim share a tag adds no kill, though the killer's
                // country is still set; only "Enemy" or "Player" killers score.
                if(battle_record_list[i].killer_tag != battle_record_list[i].death_tag) // suicide is not kill
                {
                    if(battle_record_list[i].killer_tag.Equals("Enemy") || battle_record_list[i].killer_tag.Equals("Player")) {
                        bri_list[index].kill++ ;
                        bri_list[index].tag = battle_record_list[i].killer_tag;
                    }
                }
   
            }
            
            if(death_nickname_id >= 0){
                int index = (int)origin_nickname_ht[death_nickname_id] ;
                // death_country can be null
                if(bri_list[index].country == string.Empty) {
                    bri_list[index].country = death_country  ;
                } else if( ! bri_list[index].country.Equals(death_country)) {
                    UnityEngine.Debug.Log("bri2_list[" + index + "].country:" + bri_list[index].country + " != " + death_country + ":death_country" );
                }
                bri_list[index].die ++ ;

                if(bri_list[index].tag == string.Empty) {
                    bri_list[index].tag = battle_record_list[i].death_tag ;
                } else if( ! bri_list[index].tag.Equals(battle_record_list[i].death_tag)) {
                     UnityEngine.Debug.Log("bri2_list[" + index + "].tag:" + bri_list[index].tag + " != "+ battle_record_list[i].death_tag + ":bri_list[" +i +"].death_tag");
                }
            }
        }

        // make value to bri_list
        for(int i = 0 ; i < bri_list.Count; i++) {
            // those are not in battle record
            if(bri_list[i].kill == 0 && bri_list[i].die == 0 ) {
                // find country here
                bri_list[i].country = CountryOfNicknameId(bri_list[i].nickname_id);
            }

            // win
            if(bri_list[i].country.Equals(win_country)){
                // Win is 1 exactly when the pilot's country equals win_country. Pilots with no
                // kill and no death got their country from CountryOfNicknameId just before this.
                bri_list[i].win = 1 ;
            } else {
                bri_list[i].win  = 0 ;
            }

            // Example with GameConfig's initial rates: 3 kills and a win give score 3 × 10 = 30,
            // reward 3 × 100 = 300 and bonus 1 × 100 = 100.
            bri_list[i].score = bri_list[i].kill * GameConfig.Instance.score_of_kill_plane ;
            bri_list[i].reward = bri_list[i].kill * GameConfig.Instance.cash_of_kill_plane ;
            bri_list[i].bonus = bri_list[i].win * GameConfig.Instance.cash_of_win ;
 
        }

        // order by kill/die
        bri_list.Sort(new Comparison<BattleResultInfo>(CompareBattleResultInfo));
        return bri_list;
     }

     /// <summary>
     /// Orders rows by more kills first, then fewer deaths, then winners (win 1) before losers.
     /// Example: 2 kills with 1 death ranks above 2 kills with 3 deaths, and both rank below any
     /// row with 3 kills.
     /// </summary>
     public static int CompareBattleResultInfo(BattleResultInfo a , BattleResultInfo b)
     {
        if(a.kill == b.kill ) {
            if(a.die == b.die) {
                return b.win.CompareTo(a.win);
            } else {
                return a.die.CompareTo(b.die); // less die is frist
            }
        } else {
            return b.kill.CompareTo(a.kill); // more kill is first
        }
     }

     // 1. find the MainPlane
     // 2. credit the user through increasing cash and score
     // 3. write to the disk
     public bool payoutResult(List<BattleResultInfo> bri_list)
     {
        // The row with nickname_id 0 is the one credited: its bonus plus reward go to coins, its
        // score to the score total, and user data is saved at once. Only the first such row is
        // paid. With none, nothing changes and false is returned.
        foreach(BattleResultInfo bri in bri_list) {
            if(bri.nickname_id == 0)
            {
                UserData.Instance.AddCoin(bri.bonus + bri.reward);
                UserData.Instance.addScore(bri.score);
                GameData.Instance.WriteUserData();
                return true;
            }
        }
        return false;
     }
}
