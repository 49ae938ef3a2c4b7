/*
 * Shared singleton that holds the current State and a table of string key/value pairs for each
 * State; getCurrentState and setCurrentState pack both into one Hashtable and unpack it again.
 */
using UnityEngine;
using System.Collections;
using AirStrike;

public class GameState
{
	public System.Collections.Hashtable state_arg;
	public static State current_state;
	public GameState ()
	{
	}
	private static GameState instance = new GameState();
	public static GameState Instance
	{
		get{
			return instance;
		}
	}
	
	public Hashtable getStateValue(State state){
		
		// Throws if setStateValue has never run, because state_arg is still null; a state that was
		// never set returns null.
		return (Hashtable)state_arg[state];
	}
	
	public string getStateValueByKey(State state, string key){
		Hashtable ht = this.getStateValue(state);
		return (string)ht[key];
	}
	
	public void setStateValue(State state, string key, string val){
		Hashtable hash = new Hashtable();
		if(state_arg == null){
			state_arg = new Hashtable();
		}
		// Reuses the state's existing table so earlier keys survive.
		if(state_arg[state] != null){
			hash = (Hashtable)state_arg[state];
		}
		hash[key] = val;
		state_arg[state] = hash;
	}
	
	public Hashtable getCurrentState(){
		Hashtable ht = new Hashtable();
		ht.Add("current_state", current_state);
		ht.Add("state_arg", state_arg);
		
		return ht;
	}
	
	public void setCurrentState(Hashtable ht){
		GameState.current_state = (State)(int)ht["current_state"];
		// Replaces the whole table instead of merging it.
		this.state_arg = (Hashtable)ht["state_arg"];
		Debug.Log("setCurrentState:" + GameState.current_state.ToString());
	}
}
