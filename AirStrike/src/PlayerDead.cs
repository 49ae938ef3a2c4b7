using UnityEngine;

public class PlayerDead : FlightOnDead {
	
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
        if (gameObject)
        {
            PlayerType = gameObject.tag;
        }
		Game.Instance.EventMgr.SendEvent(new AirStrike.OnPlaneDeadEvent(Killer,Player,KillerType,PlayerType,DeathReason));

		base.OnDead(killer); 
		
	}
}
