/*
 * Event named "change_coin_event" that carries an OPState and an integer amount, which default to
 * NONE and zero.
 */
using UnityEngine;

namespace AirStrike{
	public class OnChangeCoinEvent : Event
	{
		public OPState op_state;
		public int changed;
		
		public OnChangeCoinEvent (OPState op_state = OPState.NONE, int changed = 0) : base ("change_coin_event")
		{
			this.op_state = op_state;
			this.changed = changed;
		}
	}
}
