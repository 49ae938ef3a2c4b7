/*
 * Defines named events that other code sends through the event manager. Each one passes a fixed
 * name string to the Event base. The item and fuel events also carry an item id or a changed
 * amount, plus an OPState giving the kind of change.
 */
using UnityEngine;


namespace AirStrike
{
	public class NotEnoughCoinEvent : Event
	{
		public NotEnoughCoinEvent()
			:base("not_enough_coin_event")
		{}
	}
	
	public class OnChangeItemEvent : Event
	{
		public int item_id;
		public OPState op_state; 
		public OnChangeItemEvent(int item_id, OPState op_state = OPState.NONE)
			:base("change_item_event")
		{
			this.item_id = item_id;
			this.op_state = op_state;
		}
	}
	
	public class OnChangeFuelEvent : Event
	{
		public OPState op_state;
		public int changed;
		public OnChangeFuelEvent(OPState op_state = OPState.NONE,int changed = 0)
			:base("change_fuel_event")
		{
			this.op_state = op_state;
			this.changed = changed;
		}
	}
	
	public class OnChangeFuelTankEvent : Event
	{
		public OnChangeFuelTankEvent()
			:base("change_fuel_tank_event")
		{

		}
	}
}
