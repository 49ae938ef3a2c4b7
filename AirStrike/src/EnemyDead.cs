using UnityEngine;

public class EnemyDead : FlightOnDead {
	
	public int ScoreAdd = 250;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public override void OnDead(GameObject killer) {
		string Killer    = "";
		string DeathReason = "";
		string KillerType    = "";
		
		string Player    = "";
		string PlayerType    = "";
		
		if(killer) {
			Killer = killer.name;
			KillerType = killer.tag;
			DeathReason = "";
		}
		Player = this.gameObject.name;
        if(gameObject)
        {
		    PlayerType = this.gameObject.tag;
        }
        int index = FXUtils.extractNumberFromString(Player, 2);
        if(index > 0)
        {
            BattleData.Instance.InsertNickname(index, PlayerType);
        }
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnPlaneDeadEvent(Killer,Player,KillerType,PlayerType,DeathReason));

		base.OnDead(killer); 
	}
}
