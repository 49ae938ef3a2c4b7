using System.Collections.Generic;

/// <summary>
/// One battle: its set-up, the survivors on each side, the player's kills, score and HP, the
/// nickname pools and the record of deaths. XmlSerializer saves it inside BattleData.
/// </summary>
public class BattleInfo
{
    public int battle_timestamp;
    public string battle_datetime;
    public BattleType battle_type;
    public BattleStatus battle_status;
    public int enemy_survival;
    public int friend_survival;
    public int kills;
    public int score;
    public int duration;
    public int hp;
    public int level_id;
    public int player_mode_id;
    public int plane_id;
    public List<BattleRecordInfo> battle_record_list;
    public string friend_nickname_ids;
    public string enemy_nickname_ids;
    public string origin_friend_nickname_ids;
    public string origin_enemy_nickname_ids;
}

/// <summary>
/// One death: who killed whom, with the planes' tags; an empty killer is a crash.
/// </summary>
public class BattleRecordInfo
{
    public string killer_name;
    public string killer_tag;
    public string death_name;
    public string death_tag;
    public string death_reason;
    public string death_timestampmilliseconds;
}

/// <summary>
/// One pilot's row of the result screen.
/// </summary>
public class BattleResultInfo
{
    public int nickname_id;
    public int plane_id;
    public int kill;
    public int die;
    public int reward;
    public int score;
    public int bonus;
    public string country;
    public string tag;
    public int win;
}
