/*
 * Handles the player plane's death by gathering killer and victim names and tags, which stay empty
 * without a killer. It broadcasts a plane-dead event and then runs the base death handling; unlike
 * the enemy version, it records no nickname.
 */
using UnityEngine;

public class PlayerDead : FlightOnDead {
	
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
        if (gameObject)
        {
            VictimType = gameObject.tag;
        }
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnPlaneDeadEvent(Killer,Victim,KillerType,VictimType,DeathReason));

		base.OnDead(killer); 
		
	}
}
