using AirStrike;
using System;
using System.Collections;
using UnityEngine;
using System.Text.RegularExpressions;

public class GameConfig {
    /// <summary>
    /// These are named as item price ids. ItemPriceConfig and IAPConfig key their tables by such
    /// ids.
    /// </summary>
    public const int unlock_all_maps_itemprice_id = 10;
    public const int fill_up_itemprice_id = 11;
    public const int cash_15000_and_random_fighter_itemprice_id = 12;
    public const int unlock_map_3 = 13;
    public const int unlock_map_4 = 14;
    public const int unlock_all_fighters_itemprice_id = 20;
    public const int unlock_fighter_1_itemprice_id = 21;
    public const int unlock_fighter_2_itemprice_id = 22;
    public const int unlock_fighter_3_itemprice_id = 23;
    public const int unlock_fighter_4_itemprice_id = 24;
    public const int buy_missile_1_itemprice_id = 31;
    public const int buy_missile_2_itemprice_id = 32;
    public const int buy_missile_3_itemprice_id = 33;
    public const int buy_missile_4_itemprice_id = 34;

    /// <summary>
    /// Used as a folder in every config path, for example Config/eng/Items.xml.
    /// </summary>
    public string lang = "eng";

    public int DailyRewardCoin = 50;
    public int InitCoins = 16000; //
    public int init_fuel_tank_item_id = 3;  // set the default fuel_tank , 3 is small , 4 is middle , 5 is large
    public int fuel_tank_item_type_id = 3; //  3 is the fuel tank , 
    public int gold_item_id = 1;
    public int coin_item_id = 2;

    // the max count of maps / 3 is castle / 4 is hehai 
    public int total_maps_num = 4;
    public int total_player_mode_num = 3 ; // the count of player mode , singe/double/four /attack/ sweep 


    /// <summary>
    /// Each kill gives 10 score and 100 cash, and a win adds 100 cash.
    /// </summary>
    public int score_of_kill_plane = 10;
    public int cash_of_kill_plane = 100 ;
    public int cash_of_win = 100 ;
   
    // while surplus friend + surplus enemy is more than this , the user's plane can't be shot
    public int last_count_allow_enemy_kill_user_plane = 10;

    // if user flied more than FLED_TIME , lose 
    public int fled_time = 15;

    public float delay_time_to_show_result = 2f ; // to delay and listen SE at the end of game , 防止播放被陷动画声音

    // key is player_mode_id(eg. 1 ,2 ,3 ) , value is the num of planes in the battle
    public Hashtable player_mode_ht ;
    // key is weapon name , value is the recommended num of ammo
    public Hashtable ammo_recommend_num_ht ;

    // the static instance 
    private static GameConfig instance = new GameConfig();
    public static GameConfig Instance {  
        get {
            return instance ;
        }
    }

    // constructor
    // in order to be created only one time
    private GameConfig()
    {
        // enemy num + friend num = player mode num
        player_mode_ht = new Hashtable();
        // Key is the mode id, value is the total number of planes, friends plus enemies.
        player_mode_ht.Add(1 , 4);
        player_mode_ht.Add(2 , 6);
        player_mode_ht.Add(3 , 10);

        // the recommonded num of ammo
        ammo_recommend_num_ht = new Hashtable();
        ammo_recommend_num_ht["weapon_rocket"] = 10 ;
        ammo_recommend_num_ht["weapon_rocket_A2"] = 20;
    }





    // Get the num of planes of a player mode
    public int getPlayerModeNum(int player_mode_id)
    {
        // An unknown mode id gives null, and the cast then throws.
        return (int)player_mode_ht[player_mode_id];
    }

    // what is the recommended number of ammo while waring
    public int getAmmoRecommendNum(string weapon_name)
    {
        if(ammo_recommend_num_ht[weapon_name] == null){
            // -1 means there is no recommendation for this weapon.
            return -1;
        }
        return (int) ammo_recommend_num_ht[weapon_name];
    }

    // is user's plane by fighter_name
    // Fighter7User , then user's plane is 7
    public bool isPlaneUserByName(string input)
    {
        bool flag = false;
        // Regex.Match never returns null. With no match, Value is empty. The pattern may match
        // anywhere in the name, so "Fighter7User(Clone)" also counts.
        Match plane_name_match = Regex.Match(input, @"Fighter\d+User");
        if( plane_name_match == null ||  plane_name_match.Value.Equals(string.Empty)) {
            flag = false ;
        } else {
            flag = true;
        }
        return flag ;
    }
    



}
