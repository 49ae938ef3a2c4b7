/*
 * Handles an enemy plane's death by collecting the killer's and victim's names and tags, which
 * stay empty when there is no killer. It stores the victim's tag under a number taken from the
 * victim's name, broadcasts a plane-dead event, and then runs the base death handling.
 */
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
		
		string Victim    = "";
		string VictimType    = "";
		
		if(killer) {
			Killer = killer.name;
			KillerType = killer.tag;
			DeathReason = "";
		}
		Victim = this.gameObject.name;
        if(gameObject)
        {
		    VictimType = this.gameObject.tag;
        }
        // Only a positive result is stored as a nickname entry.
        int index = FXUtils.extractNumberFromString(Victim, 2);
        if(index > 0)
        {
            BattleData.Instance.InsertNickname(index, VictimType);
        }
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnPlaneDeadEvent(Killer,Victim,KillerType,VictimType,DeathReason));

		base.OnDead(killer); 
	}
}
